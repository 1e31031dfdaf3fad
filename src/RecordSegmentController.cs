/*
 * Fills one record row from a numeric record id. The id picks the icon and builds two-digit
 * localization keys for the title and the value format, into which the formatted record value is
 * inserted. In English a plural "s" is added for two record types when the count is above one.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordSegmentController : MonoBehaviour
{
		[SerializeField]
		private Image Icon;
		[SerializeField]
		private Text Title;
		[SerializeField]
		private Text Value;

		public void Draw (int id)
		{
				PlayRecord.RECORD_TYPE type = (PlayRecord.RECORD_TYPE)id;
				Icon.sprite = Singleton<ImageManager>.Instance.RecordIcon [id];
				// E.g. id 7 produces the key "RecordTitle-07".
				Title.text = Localization.Get (string.Format ("{0}{1}", "RecordTitle-", string.Format ("{0:00}", id)));
				Value.text = string.Format (Localization.Get (string.Format ("{0}{1}", "RecordValue-", string.Format ("{0:00}", id))), GameManager._playRecord.ToString (type));
				if (Localization.language == Localization.Langage.English.ToString()) 
				{
						if (type == PlayRecord.RECORD_TYPE.MAX_STAGE || type == PlayRecord.RECORD_TYPE.CONT_PLAY_DAY) {
								// A count of exactly 1 stays singular.
								if (GameManager._playRecord [type].GetInt () > 1) {
										Value.text += "s";
								}
						}
				
				}
		}
}
