/*
 * Performs a lexical scan of C source text and produces one text row per token, plus error rows
 * and a final error count. Parse walks SourceCode one character at a time through getchc and sorts
 * each token into one of these kinds: identifier or keyword, integer constant, comment, string, or
 * delimiter. It hands words and numbers to ch_manage and cs_manage, which number them through
 * find. init fills the keyword and delimiter tables once, in the constructor. The identifier and
 * constant tables and the output only grow, so a second Parse on the same instance appends to the
 * earlier results; ParseMessages joins the collected rows.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace CodeFormatter
{
    public class CodeFormatterFactory
    {
        /// 源程序
        private string sourceCode = "";
        /// 关键字列表（已知）
        private ArrayList KeyWordList = new ArrayList();
        /// 界符列表（已知）
        private ArrayList LimitList = new ArrayList();
        /// 常量列表（获取的）
        private ArrayList ConstList = new ArrayList();
        /// 标识符列表（获取的）
        private ArrayList IdentifierList = new ArrayList();

        /// 扫描结果
        private ArrayList OutputList = new ArrayList();

        #region public function
        /// <summary>
        /// 构造函数（初始化对象）
        /// </summary>
        public CodeFormatterFactory()
        {
            init();
        }

        /// <summary>
        /// 从外部获取源程序内容集
        /// </summary>
        public string SourceCode
        {
            get{return this.sourceCode;}
            // Setting the source does not reset any table, and Parse reads this field afresh, so
            // set it before calling Parse.
            set{this.sourceCode = value;}
        }

        /// <summary>
        /// 给外部返回扫描识别信息
        /// </summary>
        public string ParseMessages
        {
            get
            {
                string outString = "";

                IEnumerator ie = OutputList.GetEnumerator();
                ie.Reset();
                while (ie.MoveNext())
                {
                    // Every row, the last included, ends with CRLF; the closing summary row also
                    // carries its own '\n' characters.
                    outString += ie.Current.ToString() + "\r\n";
                }

                return outString;
            }
        }

        #endregion

        #region private function
        /// <summary>
        /// 初始化（生成关键字表和界表符表）
        /// </summary>
        private void init()
        {
            // --------------------------------定义表-----------------------------------

            // 关键字表
            string[] Keywords = new string[] { " ", "auto", "break", "case", "char", "const", "continue", "default", 
                                                 "do", "double", "else", "enum", "extern", "float", "for", "goto", "if",
                                                 "int", "long", "register", "return", "short", "signed", "sizeof", "static",
                                                 "struct", "switch", "typedef", "union", "unsigned", "void", "volatile", "while"};
            // 界符表
            string[] Limits = new string[] { " ", "(", ")", "[", "]", "->", ".", "!", "++", "--", "&", "~","*",
                                               "/", "%", "+", "-",  "<<", ">>", "<", "<=", ">", ">=", "==", "!=",
                                               "&&", "||","=", "+=", "-=", "*=", "/=", ",", ";", "{", "}", "#", "_", "'"};
            // 初始化各表（清空并插入常用的元素）
            KeyWordList.Clear();
            KeyWordList.TrimToSize();
            // 往关键字列表添加关键字（从下标为1处开始添加，因为下标为0处为占位符，不使用）
            for (int i = 1; i < Keywords.Length; i++)
            {
                // Skipping the placeholder at index 0 makes each keyword's array index equal the
                // 1-based number find reports, so "auto", Keywords[1], is reported as 1.
                KeyWordList.Add(Keywords[i]);
            }

            LimitList.Clear();
            LimitList.TrimToSize();
            // 往界符列表添加界符
            for (int i = 1; i < Limits.Length; i++)
            {
                // Delimiters are numbered the same way: "(" is 1, "/" is 13 and "/=" is 31, the
                // two numbers Parse writes directly for those tokens.
                LimitList.Add(Limits[i]);
            }

            ConstList.Clear();
            ConstList.TrimToSize();

            IdentifierList.Clear();
            IdentifierList.TrimToSize();

            // OutputList is filled by the manage methods and by Parse, and is read only through
            // ParseMessages.
            OutputList.Clear();
            OutputList.TrimToSize();
        }


        /// <summary>
        /// Turns a decimal digit string into its binary digit string, so constants are filed by
        /// value: "6" and "06" both give "110" and share one ConstList entry. Text that
        /// Convert.ToInt32 rejects, including a value above int.MaxValue, becomes "0".
        /// </summary>
        private string dtb(string buf)
        {
            // 定义一个临时整型数组（空间需容纳32位整数的所有二进制位）
            int[] tempdtb = new int[32];
            string buf2 = "";
            // 初始化
            int buf1=0;
            int pos=0;

            // 异常捕获（防止传进来一个怪异的数，使convert类强制转换产生数值溢出异常的错误）
            try
            {
                // 先把内容强制转换为整型
                buf1 = Convert.ToInt32(buf);
            }
            catch
            {
                buf1 = 0;
            }

            // 类型转换
            if (buf1 == 0) // 若为0
            {
                // Zero needs its own exit, because the loop below would run no times and leave an
                // empty string.
                return buf1.ToString();
            }
            
            // 若不为0
            // 初始化
            pos = 0;
            // 循环直至转换完成
            for ( ; buf1 != 0; buf1 /= 2, pos++)
            {
                // Remainders come out least significant bit first: for 6 they are 0, 1, 1, leaving
                // pos at 3. The 32 slots hold every bit of a positive int.
                tempdtb[pos] = buf1 % 2;
            }
            // 初始化
            buf2 = "";
            // 生成字符串
            for (int i = 0; i <= pos-1; i++)
            {
                // Reading from pos-1 down to 0 puts the most significant bit first, and adding 48
                // turns bit 0 or 1 into '0' or '1', so 6 yields "110".
                buf2 = buf2 + (char)(tempdtb[pos-i-1] + 48);
            }
            // 返回
            return buf2;
        }


        /// <summary>
        /// 查表
        /// </summary>
        /// <param name="buf">带查找内容</param>
        /// <param name="type">类型（1.关键字 2.标识符 3.常量 4.界符）</param>
        /// <param name="command">命令（1.只查询 2.查询不到则添加）</param>
        /// <returns>序列号（只查询且查询不到时返回0，否则返回序列号（非0整数））</returns>
        private int find(string buf, int type, int command)
        {
            // pos counts the entries passed, so a match at list index k returns k + 1, and after a
            // full pass pos equals the list's count.
            int pos = 0;

            string temps;
            IEnumerator ie = null;
            // 常量表和标识符表
            ArrayList AL = null;
            // 初始化
            switch (type)
            {
                case 1:
                    ie = KeyWordList.GetEnumerator();
                    break;
                case 2:
                    ie = IdentifierList.GetEnumerator();
                    break;
                case 3:
                    ie = ConstList.GetEnumerator();
                    break;
                case 4:
                    ie = LimitList.GetEnumerator();
                    break;
            }
            if (ie != null)
            {
                ie.Reset();
                while (ie.MoveNext())
                {
                    temps = ie.Current.ToString();
                    // Comparison ignores case, so "INT" is found as the keyword "int".
                    if (temps.ToLower() == buf.ToLower())
                    {
                       return pos + 1;
                    }
                    pos++;
                }
            }

            // ----------------------如果没找到则...---------------------

            if (command == 1)
            {
                return 0;
            }

            // 初始化
            switch (type)
            {
                case 1:
                    AL = KeyWordList;
                    break;
                case 2:
                    AL = IdentifierList;
                    break;
                case 3:
                    AL = ConstList;
                    break;
                case 4:
                    AL = LimitList;
                    break;
            }
            if (AL != null)
            {
                AL.Add(buf);
            }

            // Here pos is the count before the append, so pos + 1 is the 1-based position of the
            // entry just added; the third new identifier gets 3.
            return pos + 1;
        }

         /// <summary>
         /// Reports the constant as written but files its binary form, so the number shown is the
         /// ConstList position shared by every spelling of the same value.
         /// </summary>
         private void cs_manage(string buffer)
        {
            string s = dtb(buffer);
            int n = find(s, 3, 2);
            OutputList.Add(String.Format("{0}\t\t\t3\t\t\t{1}", buffer, n));
        }

        /// <summary>
        /// Keywords are only queried, never added, so an unknown word never enters the keyword
        /// table; it is then found in, or appended to, the identifier table, giving type 1 or 2 in
        /// the row.
        /// </summary>
        private void ch_manage(string buffer)
        {
             int n = find(buffer, 1, 1);
            if (n != 0)
            {
                OutputList.Add(String.Format("{0}\t\t\t1\t\t\t{1}", buffer, n));
            }
            else
            {
                n = find(buffer, 2, 2);
                OutputList.Add(String.Format("{0}\t\t\t2\t\t\t{1}", buffer, n));
            }
        }

        /// <summary>
        /// Error rows record the offending character and the line count Parse has reached.
        /// </summary>
        private void er_manage(char error, int lineno)
        {
            OutputList.Add(String.Format("错误关键字: {0} ，所在行: {1}",  error, lineno));
        }
        /// <summary>
        /// Concatenates up to Length characters, stopping at the first '\0'. Parse reuses buffer3
        /// for every word, and the terminator it writes keeps characters left over from a longer
        /// earlier word out of the result.
        /// </summary>
        private string joinString(char[] array, int Length)
        {
            string temps = "";
            if (array.Length > 0)
            {
                for (int i = 0; i < Length; i++)
                {
                    if (array[i] != 0)
                    {
                        temps = temps + array[i];
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return temps;
        }
        private char getchc(ref int n)
        {
            char[] arrychar = this.sourceCode.ToCharArray();
            if (n < arrychar.Length)
            {
                char ch = arrychar[n];
                n = n + 1;
                return ch;
            }
            else
            {
                // Past the end this returns '\0' and still moves n, so n > Length tells that the
                // last read was not a real character.
                n = n + 1;
                return '\0';
            }
        }


        #endregion

        #region 解析和生成信息解析程序（以词法分析为例）
        /// <summary>
        /// 解析
        /// </summary>
        public void Parse()
        {
            char buffer;
            int length;
            // lineno starts at 1, grows only on '\n' and feeds only the error rows.
            int lineno = 1;
            int matched;
            int number;
            int error = 0; // 错误数
            // Sized past the source's length, so a word or number as long as the whole source still
            // leaves a slot for its terminating '\0'.
            char[] buffer3  = new char[30 + this.sourceCode.Length]; //一个字符数组，用于存放构成单词符号的字符 
            string  temps = "";

            int jfb = 0;// 当前读取位置
        

            //--------------------------下面开始执行词法分析---------------------

            while (jfb < this.sourceCode.Length) // 从它的第一个字符开始分析，这是个循环
            {
                //---------------以单词位单位进行扫描--------------

                // --------------做相应处理--------------

                length = 0; // 把length清0 
                // getchc always advances jfb, even past the end, which the later checks against
                // sourceCode.Length rely on.
                buffer = this.getchc(ref jfb);   // 把源程序逐个读取的一个字符传送给buffer
                // A word may start with a letter or '_' but not a digit, so "_x1" is one
                // identifier while "1x" becomes the constant 1 and then the identifier x.
                if ((buffer >= 'A' && buffer <= 'Z') || (buffer >= 'a' && buffer <= 'z') || buffer == '_')//首先判断buffer是否为字母，若是： 
                {
                    while (((buffer >= 'A' && buffer <= 'Z') || (buffer >= 'a' && buffer <= 'z') || buffer == '_' || (buffer >= '0' && buffer <= '9'))) //如果进入这个循环，说明已经开始分析第一个字符成功，接下来判断后面多个字符是否为一个标识符 
                    {
                        buffer3[length++] = buffer;
                        buffer = this.getchc(ref jfb);
                    }
                    // The terminator tells joinString where this word ends, since buffer3 may
                    // still hold characters from an earlier, longer word.
                    buffer3[length++] = '\0'; //一个单词数组装入结束标志

                    temps = joinString(buffer3, buffer3.Length);
                    ch_manage(temps);

                    // Steps back over the character that ended the word so it is scanned next,
                    // unless the read went past the end of the source.
                    if (jfb <= this.sourceCode.Length)
                    {
                        jfb--;
                    }
                        
                }  
                else if ((buffer >= '0' && buffer <= '9')) //常数判断
                {
                    // Only decimal digits are taken. "3.5" therefore yields the constant 3, the
                    // delimiter "." (number 6) and the constant 5.
                    while (((buffer >= '0' && buffer <= '9'))) //如果进入这个循环，说明已经开始分析数字成功，接下来判断后面多个字符是否为一个整数
                    {
                        buffer3[length++] = buffer;
                        buffer = this.getchc(ref jfb);
                    }

                    buffer3[length++] = '\0'; //一个单词数组装入结束标志

                    temps = joinString(buffer3, buffer3.Length);
                    cs_manage(temps);
                    
                    if (jfb <= this.sourceCode.Length)
                    {
                        jfb--;
                    }
                }
                else if (buffer == ' ' || buffer == '\t' || buffer == '\r') // 空白字符直接跳过（含CRLF行尾的'\r'）
                {
                }
                else if (buffer == '\n')
                {
                    lineno = lineno + 1;
                }
                else if (buffer == '/')  
                {
                        // One character of lookahead decides between "/=", "/" and the start of a
                        // comment.
                        buffer = this.getchc(ref jfb);
                        if (buffer == '=')
                        {
                            // 31 and 13 are the positions of "/=" and "/" in LimitList, written
                            // here without calling find.
                            OutputList.Add(String.Format("{0}\t\t\t{1}\t\t\t{2}", "/=", 4, 31));
                        }
                        else
                        {
                            if (buffer != '*')
                            {
                                OutputList.Add(String.Format("{0}\t\t\t{1}\t\t\t{2}","/" ,4 ,13));
                                // Only the lookahead is unread; if '/' was the last character, jfb
                                // was Length + 1, so this leaves it at Length and the scan ends.
                                jfb = jfb - 1;
                            }
                            else
                            {
                                matched = 0;//记录匹配数目   
                                buffer = this.getchc(ref jfb);

                                // An unclosed comment runs to the end of the source.
                                while(matched!=2 && jfb <= this.sourceCode.Length)
                                {
                                        matched = 0;    
                                        while(buffer!= '*' && jfb <= this.sourceCode.Length)
                                        {
                                            buffer = this.getchc(ref jfb);
                                        }
                                        matched++;//matched代表共成功匹配几次
                                        buffer = this.getchc(ref jfb);
                                            if (buffer == '/')
                                            {
                                                matched++;
                                            }
                                }
                            }
                        }              
                }
                    else if (buffer == '"')
                    {
                        // Only the two quote marks produce rows, both with the fixed number 37;
                        // the characters between them are skipped. The loop stops at the next '"'
                        // or once jfb reaches the source length.
                        OutputList.Add(String.Format("{0}\t\t\t{1}\t\t\t{2}",  buffer, 4, 37));
                        buffer = this.getchc(ref jfb);
                        while (buffer != '"' && jfb < this.sourceCode.Length)
                        {
                            buffer = this.getchc(ref jfb);
                        }
                        OutputList.Add(String.Format("{0}\t\t\t{1}\t\t\t{2}",  buffer, 4, 37));
                    }
                else //识别界符
                {
                    // Tries a two-character delimiter first, then the single character. "<=" is
                    // found as 20 and both characters are consumed. In "a<b" the pair "<b" is not
                    // found, so "<" is reported as 19 and jfb steps back to rescan 'b'.
                    buffer3[0] = buffer;
                    buffer = this.getchc(ref jfb);
                    // This holds when a real second character was read; past the end, getchc
                    // returned '\0' and jfb is Length + 1.
                    if (jfb <= this.sourceCode.Length)
                    {
                        buffer3[1] = buffer;
                        buffer3[2] = '\0';

                        temps = joinString(buffer3, 2);

                        number = find(temps, 4, 1);
                        
                        if(number == 0)
                        {
                            buffer3[2] = '\0';  
                            temps = joinString(buffer3, 1);
                            number = find(temps, 4, 1);
                            if (number == 0)
                            {
                                // A character found in neither form, such as '@', becomes a
                                // counted error row, and stepping back rescans the character that
                                // followed it.
                                er_manage(buffer3[0], lineno);
                                error++;
                                jfb--;
                                                
                            }
                            else
                            {
                                OutputList.Add(String.Format("{0}\t\t\t{1}\t\t\t{2}\t",  temps, 4, number));            
                                jfb--;
                            }
                        } 
                        else
                        {
                            // There is no step back here, since both characters formed the token.
                            OutputList.Add(String.Format("{0}\t\t\t{1}\t\t\t{2}",  temps, 4, number));          
                                
                        }
                    }
                
                    else
                    {
                        // At end of input only the single first character is looked up.
                        buffer3[2] = '\0';  
                        temps = joinString(buffer3, 1);
                        number = find(temps, 4, 1);
                        if (number == 0)
                        {
                            er_manage(buffer3[0], lineno);
                            error++;
                        }
                        else
                        {
                            OutputList.Add(String.Format("{0}\t\t\t{1}\t\t\t{2}",  temps, 4, number));           
                        }
                    }
                }

            }  //---------------------------out-----------------------------------------

            // The summary row is added even when error is 0.
            OutputList.Add(String.Format("\n共有 {0} 个错误.\n", error));       
        }

        #endregion        
    }
}
