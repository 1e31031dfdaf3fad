/*
 * Tab panel that uses the base segment building and per-frame visibility unchanged.
 */
using UnityEngine;

public class OrbTabManager : ChildTabManagerBase {

}
