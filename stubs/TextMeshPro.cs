// Stand-in for TextMesh Pro (TMPro): text with <link="ID"> tags parsed into link infos, and a
// one-line layout (each character fontSize / 2 wide, fontSize high, from the object's position)
// for FindIntersectingLink.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public struct TMP_LinkInfo
    {
        internal string id;
        public int linkTextfirstCharacterIndex, linkTextLength;
        public string GetLinkID() => id;
    }

    public class TMP_TextInfo { public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0]; }

    public class TMP_Text : Graphic
    {
        string _text = "";
        public float fontSize = 36;
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        public string text
        {
            get => _text;
            // Links are parsed as soon as text is assigned, whereas TMP fills textInfo only when
            // it next generates the mesh.
            set
            {
                _text = value;
                var links = new List<TMP_LinkInfo>();
                int visible = 0, removed = 0;
                foreach (Match tag in Regex.Matches(value, "<[^>]+>"))
                {
                    visible = tag.Index - removed;
                    removed += tag.Length;
                    var open = Regex.Match(tag.Value, "^<link=\"?([^\">]*)\"?>$");
                    if (open.Success) links.Add(new TMP_LinkInfo { id = open.Groups[1].Value, linkTextfirstCharacterIndex = visible });
                    else if (tag.Value == "</link>" && links.Count > 0)
                    {
                        var last = links[links.Count - 1];
                        last.linkTextLength = visible - last.linkTextfirstCharacterIndex;
                        links[links.Count - 1] = last;
                    }
                }
                textInfo.linkInfo = links.ToArray();
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public static class TMP_TextUtilities
    {
        /// <summary>
        /// The camera is ignored here, whereas TMP tests the point against each link's character
        /// quads as seen through that camera.
        /// </summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            float x = position.x - text.transform.position.x, y = position.y - text.transform.position.y;
            if (x < 0 || y < 0 || y >= text.fontSize) return -1;
            int character = (int)(x / (text.fontSize / 2));
            var links = text.textInfo.linkInfo;
            for (int i = 0; i < links.Length; i++)
                if (character >= links[i].linkTextfirstCharacterIndex && character < links[i].linkTextfirstCharacterIndex + links[i].linkTextLength)
                    return i;
            return -1;
        }
    }
}
