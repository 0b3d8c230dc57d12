using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SysLib;
using TelreTor.Configs;
using TelreTor.Domains;
using TelreTor.Services;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// Export to Excel (job 11): a project built through ProjectService and TelreTorDatabase as the
    /// program builds it, exported by ExcelExporter and read back with NPOI.
    /// </summary>
    public class ExcelTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "TelreTorExcel-" + Guid.NewGuid().ToString("N"));

        public ExcelTests()
        {
            Directory.CreateDirectory(_dir);
            TelreTorConfigManager.Instance.LoadSettings();
        }

        public void Dispose()
        {
            TelreTorDatabase.Instance.Disconnect(true);
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void MultipleChoiceProjectExportsParticipantsAndAnswers()
        {
            ProjectService.Instance.NewDatabaseFile(Path.Combine(_dir, "project.mcdb2"));
            ProjectService.Instance.AddPresentation(Path.Combine(_dir, "talk.pptx"));
            Presentation pres = ProjectService.Instance.CurrentPresentation;

            // One multiple-choice slide: the question text, three choices, the second marked as the answer.
            TelreTorDatabase db = TelreTorDatabase.Instance;
            Question question = db.AddQuestion(pres, "Slide1", (short)QuestionType.Single, (short)QASubType.Option, 0, string.Empty);
            db.MarkQuestionItem(pres, "Slide1", "Title 1", "Which colour?", 0, 0, 1, 1);
            db.MarkChoiceItem(pres, "Slide1", "Text 2", "Red", 0, 0, 1, 1);
            db.MarkChoiceItem(pres, "Slide1", "Text 2", "Blue", 1, 0, 1, 2);
            db.MarkChoiceItem(pres, "Slide1", "Text 2", "Green", 2, 0, 1, 3);
            db.MarkAnswerItem(pres, "Slide1", "Text 2", "Blue", 1, 0, 1, 2);
            // The question was played for 20 seconds.
            db.UpdateQt("20", question.QuestionRowID);
            QuestionItem answerItem = db.GetQuestionItems(question).Find(i => i.ItemType == (byte)QuestionItemType.Answer);

            // Two registered participants: Ann picks the answer (Blue), Ben picks Green.
            AddParticipant(question, "A-01", "Ann", 2, "4.5");
            AddParticipant(question, "A-02", "Ben", 3, "12");

            string xls = Path.Combine(_dir, "project.xls");
            new ExcelExporter().Export(xls);

            HSSFWorkbook book;
            using (FileStream fs = File.OpenRead(xls))
            {
                book = new HSSFWorkbook(fs);
            }
            ISheet overall = book.GetSheet("Question_Overall");
            Assert.Equal("Which colour?", overall.GetRow(1).GetCell(1).StringCellValue);

            // Respondent rows start at row 3: No., ID, Name, Score, then answer and time per question.
            ISheet answers = book.GetSheet("Answer_MultipleChoice");
            Assert.Equal(1.0, answers.GetRow(1).GetCell(4).NumericCellValue);
            Assert.Equal((double)answerItem.SortOrder, answers.GetRow(2).GetCell(4).NumericCellValue);
            Dictionary<string, IRow> rows = new Dictionary<string, IRow>();
            for (int r = 3; r <= answers.LastRowNum; r++)
            {
                rows[answers.GetRow(r).GetCell(2).StringCellValue] = answers.GetRow(r);
            }
            Assert.Equal(2, rows.Count);
            Assert.Equal("A-01", rows["Ann"].GetCell(1).StringCellValue);
            Assert.Equal(2.0, rows["Ann"].GetCell(4).NumericCellValue);
            Assert.Equal((double)answerItem.ChoiceValue, rows["Ann"].GetCell(3).NumericCellValue);
            Assert.Equal("A-02", rows["Ben"].GetCell(1).StringCellValue);
            Assert.Equal(3.0, rows["Ben"].GetCell(4).NumericCellValue);
            Assert.Equal(4.5, rows["Ann"].GetCell(5).NumericCellValue);
            Assert.Equal(12.0, rows["Ben"].GetCell(5).NumericCellValue);

            // A second question added with the same sort order is numbered apart from the first.
            db.AddQuestion(pres, "Slide2", (short)QuestionType.Single, (short)QASubType.Option, 0, string.Empty);
            db.MarkQuestionItem(pres, "Slide2", "Title 1", "Which size?", 0, 0, 1, 1);
            Assert.Equal(new[] { 1, 2 }, db.GetQuestionView().Select(v => v.QID).Distinct().OrderBy(q => q));
        }

        private static void AddParticipant(Question question, string cardID, string name, decimal answerValue, string difftime)
        {
            Register reg = ObjectFactory.Create<Register>();
            reg.RegisterRowID = Guid.NewGuid().ToString();
            reg.GroupName = "A";
            reg.Address = cardID;
            reg.ClientID = cardID;
            reg.CardID = cardID;
            reg.FullName = name;
            reg.LastUpdated = DateTime.Now;
            TelreTorDatabase.Instance.AddRegister(reg);

            Answer ans = ObjectFactory.Create<Answer>();
            ans.QuestionRowID = question.QuestionRowID;
            ans.RegisterRowID = reg.RegisterRowID;
            ans.AnswerNo = 1;
            ans.AnswerValue = answerValue;
            ans.AnswerDateTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff");
            ans.Difftime = difftime;
            ans.LastUpdated = DateTime.Now;
            TelreTorDatabase.Instance.AddAnswer(ans);
        }
    }
}
