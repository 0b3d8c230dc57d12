using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TelreTor.Models;
using TelreTor.Services;
using Xunit;

namespace TelreTor.Tests
{
    public class QAServiceTests
    {
        [Fact]
        public void LoadsEachModeDllThatBuildsFromTheProgramFolder()
        {
            // File name, service factory type, and the module id the host branches on.
            object[][] modes = new object[][]
            {
                new object[] { "StandardMode.dll", "TelreTor.Services.StandardModeServiceFactory", (short)1 },
                new object[] { "OpenedMode.dll", "TelreTor.Services.OpenedModeServiceFactory", (short)2 },
                new object[] { "PiorityMode.dll", "TelreTor.Services.PiorityModeServiceFactory", (short)3 },
            };
            string directory = SysLib.IO.Paths.Assemblies.ApplicationDirectory;
            List<short> loaded = new List<short>();
            foreach (QAServiceEntryPoint entryPoint in QAService.Instance.EntryPoints)
            {
                Assert.Equal(QAServiceStatus.Success, entryPoint.Status);
                loaded.Add(entryPoint.Manager.Info.Id);
            }

            foreach (object[] mode in modes)
            {
                string fileName = Path.Combine(directory, (string)mode[0]);
                bool built = File.Exists(fileName)
                    && Assembly.LoadFile(fileName).GetType((string)mode[1], false) != null;
                short id = (short)mode[2];
                Assert.Equal(built, loaded.Contains(id));
                if (built)
                {
                    Assert.Equal(id, QAService.Instance.GetManager(id).Info.Id);
                }
            }
        }

        [Fact]
        public void PlayPauseAndCancelChangeTheRuntimeStatusAndRaiseItsEvent()
        {
            QAModel.Instance.ExitPlayMode();
            QuestionSlide question = new QuestionSlide("deck.ppt", "Slide1");
            question.QuestionRowID = "q1";
            question.QuestionType = 1;
            QAModel.Instance.AssignQA(question);

            List<RuntimeStatus> raised = new List<RuntimeStatus>();
            EventHandler handler = delegate { raised.Add(QAService.Instance.RuntimeStatus); };
            QAService.Instance.RuntimeStatusChanged += handler;
            try
            {
                QAService.Instance.Play(true, false);
                Assert.True(QAModel.Instance.IsPlayed);
                Assert.Same(question, QAModel.Instance.LastPlaySlide);
                QAService.Instance.Pause();
                Assert.False(QAModel.Instance.IsPlayed);
                QAService.Instance.Play(true, false);
                QAService.Instance.CancelPlay();
                Assert.Equal(new[] { RuntimeStatus.Play, RuntimeStatus.Pause, RuntimeStatus.Play, RuntimeStatus.Pause }, raised.ToArray());

                // A slide that is not marked as a question does not play.
                QAModel.Instance.AssignQA(new QuestionSlide("deck.ppt", "Slide2"));
                QAService.Instance.Play(true, false);
                Assert.Equal(RuntimeStatus.Pause, QAService.Instance.RuntimeStatus);
                Assert.Equal(4, raised.Count);
            }
            finally
            {
                QAService.Instance.RuntimeStatusChanged -= handler;
                QAModel.Instance.ExitPlayMode();
                QAModel.Instance.AssignQA(null);
            }
        }

        [Fact]
        public void ChoicePairsCoverEveryTwoChoicesOnce()
        {
            List<VisibleChoiceIndexPair> pairs = VisibleChoiceIndexPair.GetChoiceIndexPairs(4);
            List<string> shown = pairs.ConvertAll(p => p.Index1 + "-" + p.Index2);
            Assert.Equal(new[] { "0-1", "0-2", "0-3", "1-2", "1-3", "2-3" }, shown.ToArray());
            Assert.Empty(VisibleChoiceIndexPair.GetChoiceIndexPairs(1));
        }
    }
}
