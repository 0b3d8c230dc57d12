// Stand-in for Microsoft PowerPoint (the "PowerPoint.Application" automation server): reads and
// writes the plain-text decks the stand-in opens in place of .ppt/.pptx files.
//
// Deck format (UTF-8 text, one item per line; blank lines are skipped):
//   slide: NAME              starts a slide; NAME may be left out ("Slide" + its id is used)
//   shape: NAME | KIND       starts a shape on the current slide; KIND is one of title, centertitle,
//                            subtitle, body, object (placeholders), textbox (the default), autoshape,
//                            picture, table, chart, media
//   * text  or  - text       a bulleted paragraph of the current shape
//   3. text                  a numbered paragraph; the number of the first one in a run is its start
//   text                     a paragraph without bullet
//   \text                    a paragraph without bullet taken as written (e.g. "\* not a bullet");
//                            a lone "\" is an empty paragraph
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PowerPoint
{
    internal static class DeckFile
    {
        private static readonly string[] KINDS = { "title", "centertitle", "subtitle", "body", "object", "textbox", "autoshape", "picture", "table", "chart", "media" };

        public static void Read(Presentation pres, string fileName)
        {
            Slide slide = null;
            Shape shape = null;
            foreach (string raw in File.ReadAllLines(fileName, Encoding.UTF8))
            {
                string line = raw.TrimEnd();
                if (line.Trim().Length == 0)
                    continue;

                if (line.StartsWith("slide:", StringComparison.OrdinalIgnoreCase))
                {
                    slide = pres.NewSlide(line.Substring(6).Trim());
                    pres.SlideList.Add(slide);
                    shape = null;
                }
                else if (line.StartsWith("shape:", StringComparison.OrdinalIgnoreCase))
                {
                    if (slide == null)
                        throw new InvalidDataException(fileName + ": a shape comes before the first slide");
                    string[] parts = line.Substring(6).Split('|');
                    string kind = parts.Length > 1 ? parts[1].Trim().ToLowerInvariant() : "textbox";
                    if (Array.IndexOf(KINDS, kind) < 0)
                        throw new InvalidDataException(fileName + ": unknown shape kind '" + kind + "'");
                    shape = slide.NewShape(parts[0].Trim(), kind);
                }
                else
                {
                    if (shape == null)
                        throw new InvalidDataException(fileName + ": text comes before the first shape");
                    shape.Paragraphs.Add(ParseParagraph(line.TrimStart(), shape.Paragraphs));
                }
            }
        }

        private static Paragraph ParseParagraph(string line, List<Paragraph> before)
        {
            Paragraph p = new Paragraph();
            if (line.StartsWith("\\"))
            {
                p.Text = line.Substring(1);
            }
            else if (line.StartsWith("* ") || line.StartsWith("- ") || line == "*" || line == "-")
            {
                p.BulletType = Paragraph.BULLET_UNNUMBERED;
                p.Text = line.Substring(1).Trim();
            }
            else
            {
                int dot = line.IndexOf(". ");
                int number;
                if (dot > 0 && int.TryParse(line.Substring(0, dot), out number))
                {
                    p.BulletType = Paragraph.BULLET_NUMBERED;
                    Paragraph last = before.Count > 0 ? before[before.Count - 1] : null;
                    // A numbered paragraph right after another one continues its run.
                    p.StartValue = (last != null && last.BulletType == Paragraph.BULLET_NUMBERED) ? last.StartValue : number;
                    p.Text = line.Substring(dot + 2).Trim();
                }
                else
                {
                    p.Text = line;
                }
            }
            return p;
        }

        public static void Write(Presentation pres, string fileName)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Slide slide in pres.SlideList)
            {
                sb.Append("slide: ").AppendLine(slide.Name);
                foreach (Shape shape in slide.ShapeList)
                {
                    sb.Append("shape: ").Append(shape.Name).Append(" | ").AppendLine(shape.Kind);
                    for (int i = 0; i < shape.Paragraphs.Count; i++)
                    {
                        Paragraph p = shape.Paragraphs[i];
                        if (p.BulletType == Paragraph.BULLET_UNNUMBERED)
                            sb.Append("* ").AppendLine(p.Text);
                        else if (p.BulletType == Paragraph.BULLET_NUMBERED)
                            sb.Append(shape.NumberOf(i)).Append(". ").AppendLine(p.Text);
                        else
                            sb.Append("\\").AppendLine(p.Text);
                    }
                }
            }
            File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
        }
    }
}
