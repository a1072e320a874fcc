namespace Caldafen.Application
{
    using System;
    using System.Windows.Forms;
    using Caldafen.Common;

    public partial class Image2Calculator : Form
    {
        #region 静的コンストラクタ
        static Image2Calculator()
        {
            paramFormat = "param{0:d}";
            // Operator number, one separator, argument index.
            funcFormat = "func{0:d}_{1:d}";

            // 0-3 are the arithmetic operators and 4-14 the functions; asin and acos come before
            // sin and cos, because a function is found by the text in front of its '('.
            operatorTexts = new string[]{
                "+", "-", "*", "/",
                "exp", "pow", "sqrt", "ln", "log",
                "asin", "acos", "atan2",
                "sin", "cos", "tan"};

            // pi, then v1 to v3; every entry is 2 characters long.
            constAndVarTexts = new string[] { "pi", "v1", "v2", "v3" };

            // In ImageType order.
            imageTexts = new string[] { "Lr", "Lg", "Lb", "Lm", "Rr", "Rg", "Rb", "Rm" };

            // In the order rdoR, rdoG, rdoB, rdoMax.
            colorSelectionTexts = new string[] { "r", "g", "b", "m" };

            // In btnList order.
            insertTexts = new string[]{
                "+", "-", "*", "/",
                ".", "0", "1", "2",
                "3", "4", "5", "6",
                "7", "8", "9", "pi",
                "(", ")", "exp()", "pow(,)",
                "sqrt()", "ln()", "log()", "sin()",
                "cos()", "tan()", "L", "R",
                "v1", "v2", "v3"};

            inverseInsertTexts = (string[])insertTexts.Clone();
            inverseInsertTexts[23] = "asin()";
            inverseInsertTexts[24] = "acos()";
            inverseInsertTexts[25] = "atan2(,)";

            trigonometricTexts = new string[] { "sin", "cos", "tan" };
            inverseTrigonometricTexts = new string[] { "asin", "acos", "atan2" };

            arcArgRange = new RangeD(-1, 1);
            // Every value is kept inside the float range.
            limitRange = new RangeD(-float.MaxValue, float.MaxValue);
        }
        #endregion

        [STAThread]
        static void Main()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.Run(new Image2Calculator());
        }
    }
}
