using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ExamClient.Typing;

namespace ExamClient.Examing
{
    /// <summary>
    /// Lists the exam's questions; opening one starts its typing test, and its speed and rate show
    /// in the list afterwards. Closing the window ends the exam.
    /// </summary>
    public class ExamMainForm : Form
    {
        private ListView questionList;
        /// <summary>
        /// Starts empty; ShowQuestions swaps in the caller's list itself, so results written on
        /// activation change the caller's StudentQuestion objects too.
        /// </summary>
        private List<StudentQuestion> questions = new List<StudentQuestion>();

        public ExamMainForm()
        {
            this.questionList = new ListView();
            this.questionList.Dock = DockStyle.Fill;
            this.questionList.View = View.Details;
            this.questionList.FullRowSelect = true;
            this.questionList.MultiSelect = false;
            this.questionList.Columns.Add("题目", 300);
            this.questionList.Columns.Add("限时(秒)", 80);
            this.questionList.Columns.Add("速度(字/分)", 100);
            this.questionList.Columns.Add("正确率(%)", 100);
            // With MultiSelect off, the activated row is the only selected one, which is why the
            // handler reads SelectedIndices[0].
            this.questionList.ItemActivate += new EventHandler(this.QuestionList_ItemActivate);
            this.Controls.Add(this.questionList);
            this.ClientSize = new Size(600, 400);
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        public void ShowQuestions(string title, List<StudentQuestion> questions)
        {
            this.Text = title;
            this.questions = questions;
            this.questionList.Items.Clear();
            foreach (StudentQuestion question in questions)
            {
                // Questions not answered yet show blank speed and rate cells rather than 0.
                this.questionList.Items.Add(new ListViewItem(new string[] { question.Title, question.TimeLimit.ToString(),
                    question.Answered ? question.Speed.ToString() : "", question.Answered ? question.Rate.ToString() : "" }));
            }
        }

        private void QuestionList_ItemActivate(object sender, EventArgs e)
        {
            // Rows are added in the same order as the list, so the row index is also the list
            // index.
            StudentQuestion question = this.questions[this.questionList.SelectedIndices[0]];
            using (TypingForm typingForm = new TypingForm())
            {
                typingForm.Text = question.Title;
                typingForm.TypingContent = question.Content;
                typingForm.SecondCount = question.TimeLimit;
                typingForm.ShowDialog(this);
                // The dialog result is not checked, so closing the typing window any way still
                // records its speed and rate and marks the question answered.
                question.Speed = typingForm.Speed;
                question.Rate = typingForm.Rate;
                question.Answered = true;
            }
            // Rebuilds every row to show the new results. The title is passed back unchanged.
            this.ShowQuestions(this.Text, this.questions);
        }
    }
}
