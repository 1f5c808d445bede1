/*
 * Shows a window whose upper box holds C source, loaded from 1.rtf at start-up. The button runs
 * CodeFormatterFactory over that text and writes the resulting rows into the lower box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CodeFormatter
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RichTextBox richTextBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox textBox1;
		
		private System.ComponentModel.Container components = null;

		public Form1()
		{
			
			InitializeComponent();
		}

		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
			    if (components != null) 
				{
				    components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		
		private void InitializeComponent()
		{
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// richTextBox1
			// 
			this.richTextBox1.Location = new System.Drawing.Point(4, 4);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.Size = new System.Drawing.Size(420, 224);
			this.richTextBox1.TabIndex = 0;
			this.richTextBox1.Text = "";
			this.richTextBox1.WordWrap = false;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(436, 8);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(76, 36);
			this.button1.TabIndex = 1;
			this.button1.Text = "分析";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(4, 232);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBox1.Size = new System.Drawing.Size(420, 108);
			this.textBox1.TabIndex = 2;
			this.textBox1.Text = "textBox1";
			this.textBox1.WordWrap = false;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(532, 349);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.richTextBox1);
			this.Name = "Form1";
			this.Text = "Form1";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);
		}
		

		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// A new factory per click starts with empty identifier, constant and output tables,
			// since Parse only appends to them.
			CodeFormatterFactory cff = new CodeFormatterFactory();
			// 获取源文件内容
			cff.SourceCode = richTextBox1.Text;
			// 执行扫描识别程序
			cff.Parse();
			// 将扫描记识结果输入给扫描识别结果框textBox1
			textBox1.Text = cff.ParseMessages;
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			// 从文件载入源程序内容到源内容框 richTextBox1
			try
			{
				// The relative path is resolved against the process's current directory, which
				// need not be the executable's folder.
				richTextBox1.LoadFile(@".\1.rtf", RichTextBoxStreamType.RichText);
			}
			catch (Exception ex) when (ex is System.IO.IOException || ex is ArgumentException)
			{
				// Without a readable rich-text 1.rtf the upper box starts empty and the reason is shown below it.
				textBox1.Text = ex.Message;
			}
		}

	}
}
