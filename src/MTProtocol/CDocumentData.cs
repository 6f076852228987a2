// The maker's library (MTProtocol): CDocumentData and LabelText, the texts read from config/document.json.
using LitJson;
using UnityEngine;

namespace MTProtocol
{
    public enum LabelText
    {
        AppleGameUrl_label,
        GoogleGameUrl_label,
    }

    /// <summary>
    /// config/document.json holds {"labels":{"<LabelText name>":"text", ...},"share_text":"..."};
    /// the share text takes the level as {0} and the score as {1}.
    /// </summary>
    public class CDocumentData
    {
        private static JsonData sDocument = null;

        private static JsonData GetDocument()
        {
            if (sDocument == null)
            {
                TextAsset text = Resources.Load("config/document") as TextAsset;
                sDocument = JsonMapper.ToObject(text.text);
            }
            return sDocument;
        }

        // The label's text, or an empty string when the file has none.
        public static string GetLabelText(int id)
        {
            string name = ((LabelText)id).ToString();
            JsonData doc = GetDocument();
            if (!doc.ContainsKey("labels") || !doc["labels"].ContainsKey(name))
            {
                return string.Empty;
            }
            return (string)doc["labels"][name];
        }

        public static string GetShareText(int level, int score)
        {
            JsonData doc = GetDocument();
            if (!doc.ContainsKey("share_text"))
            {
                return string.Empty;
            }
            return string.Format((string)doc["share_text"], level, score);
        }
    }
}
