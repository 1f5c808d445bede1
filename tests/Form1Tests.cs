/*
 * Drives Form1 as a shown window and reads its child controls by name. ShowForm has to change
 * directory before the constructor runs. With the sample present, richTextBox1 holds its text, and
 * clicking button1 fills textBox1 with token lines. Without the sample, richTextBox1 stays empty
 * and textBox1 names 1.rtf.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CodeFormatter.Tests
{
    public class Form1Tests
    {
        private static Form1 ShowForm(string directory)
        {
            // Form1 loads .\1.rtf from the working directory; the build copies it beside the tests.
            Directory.SetCurrentDirectory(directory);
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        [Fact]
        public void StartLoadsTheSampleSource()
        {
            using (Form1 form = ShowForm(AppDomain.CurrentDomain.BaseDirectory))
            {
                Assert.Contains("for (i = 1; i < 10; i++)", form.Controls["richTextBox1"].Text);
            }
        }

        [Fact]
        public void StartWithoutTheSampleLeavesTheUpperBoxEmpty()
        {
            // A new random temp directory ensures that 1.rtf is absent.
            using (Form1 form = ShowForm(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName))
            {
                Assert.Equal("", form.Controls["richTextBox1"].Text);
                Assert.Contains("1.rtf", form.Controls["textBox1"].Text);
            }
        }

        [Fact]
        public void AnalyzeListsTheSampleTokens()
        {
            using (Form1 form = ShowForm(AppDomain.CurrentDomain.BaseDirectory))
            {
                ((Button)form.Controls["button1"]).PerformClick();
                string messages = form.Controls["textBox1"].Text;
                Assert.Contains("int\t\t\t1\t\t\t17\r\n", messages);
                Assert.Contains("main\t\t\t2\t\t\t4\r\n", messages);
                Assert.Contains("10\t\t\t3\t\t\t3\r\n", messages);
                Assert.Contains("+=\t\t\t4\t\t\t28\r\n", messages);
                // The count line's own newline comes before the CRLF that ends each message line.
                Assert.EndsWith("共有 0 个错误.\n\r\n", messages);
            }
        }
    }
}
