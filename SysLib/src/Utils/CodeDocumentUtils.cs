/*
 * Pulls tagged text blocks out of a source file. Extract builds the tag text from a name and an
 * optional value. ExtractTag wraps that text in start and end markers, then searches the file and
 * joins every block that matches. Histories is Extract with the tag fixed to History.
 */
using System;
using System.IO;
using SysLib.Text;

namespace SysLib.Utils {
    public class CodeDocumentUtils {
        private static string ExtractTag(string fileName, string filterTag) {
            // {0} becomes the tag text, so History gives the markers "// <[History]>" and "//
            // </[History]>".
            const string beginTemplateTag = "// <[{0}]>";
            const string endTemplateTag = "// </[{0}]>";

            string startTag = string.Format(beginTemplateTag, filterTag);
            string endTag = string.Format(endTemplateTag, filterTag);
            return ExtractTag(fileName, startTag, endTag);
        }

        private static string ExtractTag(string fileName, string startTag, string endTag) {
            string filteredFileName = fileName.Trim();
            // A blank or missing file name yields an empty string instead of an exception.
            if (filteredFileName.Length <= 0) { return string.Empty; }
            if (!File.Exists(filteredFileName)) { return string.Empty; }

            StringEx str = StringEx.Create(filteredFileName);
            string value = string.Empty;
            MatchExCollection matchCollection = str.Search(TagsSearch.NewSearch(startTag, endTag));
            foreach (MatchEx matchItem in matchCollection) {
                // Every double tab is removed from each matched block. The blocks are joined in
                // collection order with no separator.
                string temp = matchItem.Value.Replace("\t\t", "");
                value += temp;
            }
            return value;
        }

        public static string Extract(string fileName, string filterTag, string filterValue) {
            string tag = string.Empty;
            // A blank tag name returns empty. For example, History with the value "1.2" gives
            // History='1.2', so the markers are "// <[History='1.2']>" and "//
            // </[History='1.2']>".
            if (filterTag.Trim().Length <= 0) { return string.Empty; }
            if (filterValue.Trim().Length > 0) {
                tag = string.Format("{0}='{1}'", filterTag.Trim(), filterValue.Trim());
            } else {
                tag = filterTag.Trim();
            }
            return ExtractTag(fileName, tag);
        }

        public static string Histories(string fileName) {
            return Extract(fileName, "History", string.Empty);
        }
        public static string Histories(string fileName, string filterValue) {
            return Extract(fileName, "History", filterValue);
        }
    }
}
