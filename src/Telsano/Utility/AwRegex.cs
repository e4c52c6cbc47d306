/*
 * Escapes regular-expression metacharacters in a string so it can be matched as literal text.
 */
using System;

namespace Telsano.Utility
{
    public class AwRegex
    {
        public static string ConvertToEscapedRegexText(string srcText)
        {
            string resultText = srcText;
            // Backslashes are doubled first; done later, this step would also double the
            // backslashes added by the other replacements. Example: "a.b" becomes "a\.b".
            resultText = resultText.Replace("\\", "\\\\");
            resultText = resultText.Replace("+", @"\+");
            resultText = resultText.Replace("*", @"\*");
            resultText = resultText.Replace("?", @"\?");
            resultText = resultText.Replace(".", @"\.");
            resultText = resultText.Replace("|", @"\|");
            resultText = resultText.Replace("$", @"\$");
            resultText = resultText.Replace("^", @"\^");
            resultText = resultText.Replace("(", @"\(");
            resultText = resultText.Replace(")", @"\)");
            resultText = resultText.Replace("[", @"\[");
            resultText = resultText.Replace("]", @"\]");
            resultText = resultText.Replace("{", @"\{");
            resultText = resultText.Replace("}", @"\}");

            return resultText;
        }


        #region インスタンス化防止用
        /// <summary>
        /// The private constructor keeps the class from being instantiated from outside.
        /// </summary>
        private AwRegex()
        {
        }
        #endregion
    }
}
