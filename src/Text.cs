using System.Collections.Generic;
using System.IO;

namespace Startron {
    /// <summary> Holds one language's texts, read from res/&lt;language&gt;.txt </summary>
    class Text {

        Dictionary<string, string> texts = new Dictionary<string, string>();
        string[] tileNames = new string[256];
        string[] resourceNames = new string[256];

        public string[,] database;
        public string[,] pirateDatabase;

        /// <summary> Loads the file, one "key=text" a line split at the first '=' </summary>
        ///
        public Text(string language) {
            foreach(string line in File.ReadAllLines("res/" + language + ".txt")) {
                int split = line.IndexOf('=');
                // Lines with no '=' (blank lines and # notes) are skipped.
                if(split > 0 && !line.StartsWith("#")) {
                    texts[line.Substring(0, split).Trim()] = line.Substring(split + 1);
                }
            }

            // Ids with no name give an empty string.
            for(int i = 0; i < 256; i++) {
                tileNames[i] = texts.TryGetValue("tile" + i, out string tile) ? tile : "";
                resourceNames[i] = texts.TryGetValue("resource" + i, out string resource) ? resource : "";
            }

            database = LoadPages("database");
            pirateDatabase = LoadPages("pirateDatabase");
        }

        /// <summary> Gets the text for the key, or the key itself when it is missing </summary>
        ///
        public string GetText(string key) {
            return texts.TryGetValue(key, out string text) ? text : key;
        }

        /// <summary> Gets the name of the specified tile </summary>
        ///
        public string GetTileName(byte tile) {
            return tileNames[tile];
        }

        /// <summary> Gets the name of the specified resource </summary>
        ///
        public string GetResourceName(byte resource) {
            return resourceNames[resource];
        }

        /// <summary> Builds [page, line] from the keys name0, name1, ... whose lines are split by &lt;br/&gt; </summary>
        ///
        string[,] LoadPages(string name) {
            List<string[]> pages = new List<string[]>();
            int lines = 1;
            while(texts.TryGetValue(name + pages.Count, out string page)) {
                pages.Add(page.Split("<br/>"));
                if(pages[pages.Count - 1].Length > lines) {
                    lines = pages[pages.Count - 1].Length;
                }
            }

            // Short pages are padded with blank lines so the array has no nulls.
            string[,] result = new string[pages.Count > 0 ? pages.Count : 1, lines];
            for(int p = 0; p < result.GetLength(0); p++) {
                for(int l = 0; l < lines; l++) {
                    result[p, l] = p < pages.Count && l < pages[p].Length ? pages[p][l] : "";
                }
            }
            return result;
        }
    }
}
