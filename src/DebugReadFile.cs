/*
 * On start, loads CSV text from ExternalFile.ReadFile into the shared ConstGameData, then appends
 * two computed constants, each shown beside an expected number, to the UI text.
 */
using UnityEngine;

public class DebugReadFile : MonoBehaviour {
	public UnityEngine.UI.Text _text;

	public static DebugReadFile _instance;

	void Start () {
		_instance = this;
		string readStr = ExternalFile.ReadFile (null);
		// A null read skips the load and keeps whatever constant data is already there.
		if (readStr != null) {
			SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.setCsvData(readStr);
		}
		DebugMessage (string.Format("OA2:{0} == 25",SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePowerDouble(ConstGameData.CONSTDATA.OA2)));
		DebugMessage (string.Format("FTRU1:{0} == 40",SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePowerDouble(ConstGameData.CONSTDATA.FTRU1)));
	}

	public void DebugMessage(string str){
		_text.text += str + "\n";
	}
}
