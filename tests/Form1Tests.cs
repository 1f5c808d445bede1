using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace CodeFormatter.Tests
{
    public class Form1Tests
    {
        private static Form1 ShowForm()
        {
            // Form1 loads .\1.rtf from the working directory; the build copies it beside the tests.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        [Fact]
        public void StartLoadsTheSampleSource()
        {
            using (Form1 form = ShowForm())
            {
                Assert.Contains("for (i = 1; i < 10; i++)", form.Controls["richTextBox1"].Text);
            }
        }
    }
}
