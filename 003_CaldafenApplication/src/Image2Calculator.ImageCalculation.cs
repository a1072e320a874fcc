/*
 * Evaluates a calculator expression, already in reverse Polish order, on a worker thread, where
 * each operand is either a real number or one of the loaded images. Each operator is applied to
 * two numbers, a number and an image, or two images, and produces a new image element by element.
 * The work thread receives the degree or radian mode, reports each token's position back to the
 * form, and leaves the final image in answerImage. The UI-side callback turns those reports into
 * progress-bar updates. The rest of the file builds the pixel-intensity text for a clicked point,
 * appends one history line to the log writer, wires up the form's controls in the constructor, and
 * releases the designer container.
 */
namespace Caldafen.Application
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Runtime;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using Caldafen.Common;
    using Caldafen.Image;

    /// <summary>
    /// カリキュレータクラス(2画像対象版)です。
    /// </summary>
    public partial class Image2Calculator : Form
    {
        #region メソッド

        /// <summary>
        /// 画像演算処理サブ スレッドのメソッドです。
        /// </summary>
        private void ImageOperandHandler()
        {
            double value, answer; // 演算途中の実数値
            ImageType imageIndex; // 画像リストのインデックス
            SimpleImage image; // 演算途中の画像
            bool isDegree; // 角度をラジアンではなくドラグリーで扱うか
            OperatorType operatorType;
            object firstOperand, secondOperand; // 2項演算子の第1項、第2項
            object operand; // 単項演算子の被演算項
            // Set only when WaitStop reports a stop request during evaluation; its sole effect is
            // to skip storing a result for that run and go back to waiting.
            bool isError; // Do文からループを途中で抜けた場合

            // Initial values only; every token overwrites these before they are read.
            operand = null;
            secondOperand = null;
            firstOperand = null;
            double scalarOperand;

            int count;
            double[] sourceData, answerData;
            SimpleImage sourceImage;
            SimpleImage answerTempImage = null;
            double temp;
            double x, y;
            double[] xDataSrc, yDataSrc, answerDataSrc;
            SimpleImage xImageSrc, yImageSrc, answerImageSrc;

            double answer1;
            int count1, count2, count3;

            // Each pass evaluates one request; WaitStart blocking or returning false is what ends
            // the thread body.
            while (imageOperandThread.WaitStart())
            {
                // Reset per run so a stop in the previous run does not discard this run's result.
                isError = false;
                try
                {
                    try
                    {
                        // The first message of a run must be the boolean angle mode; it decides
                        // whether trigonometric inputs and inverse-trigonometric results are in
                        // degrees.
                        isDegree = (bool)imageOperandThread.GetMsg();
                        // A fresh stack per run keeps values left over from an aborted or failed
                        // run out of this evaluation.
                        operandStack = new Stack();
                        for (count = 0; count < reversePolishNotation.Count; count++)
                        {
                            #region 計算実行

                            // A token is an OperatorType, an ImageType marker naming one of
                            // imageList's slots, or a boxed double; the three branches below
                            // handle them in that order.
                            firstOperand = reversePolishNotation[count];

                            // 演算子だったら 
                            if (firstOperand is OperatorType)
                            {
                                operatorType = (OperatorType)firstOperand;

                                // 二項演算子だったら
                                if (IsArithmetic4(operatorType))
                                {
                                    // The right operand is popped first because reverse Polish
                                    // order pushes the left operand earlier; for "L 2 -" the stack
                                    // holds the image under 2.0, so the result is pixel minus 2.
                                    secondOperand = operandStack.Pop();
                                    firstOperand = operandStack.Pop();

                                    // 実数+実数 なら 実数型
                                    if ((firstOperand is double) && (secondOperand is double))
                                    {
                                        double val1, val2;
                                        val1 = (double)firstOperand;
                                        val2 = (double)secondOperand;
                                        // Starts at 0 so an operator not matched by the switch
                                        // pushes 0.
                                        answer = 0;
                                        switch (operatorType)
                                        {
                                            // +
                                            case OperatorType.plus:
                                                answer = val1 + val2;
                                                break;
                                            // -
                                            case OperatorType.minus:
                                                answer = val1 - val2;
                                                break;
                                            // *
                                            case OperatorType.multiply:
                                                answer = val1 * val2;
                                                break;
                                            // /
                                            case OperatorType.divide:
                                                answer = val1 / val2;
                                                break;
                                        }

                                        // Every computed value, scalar or per pixel, passes
                                        // through CheckNumericalValue before it is pushed or
                                        // stored.
                                        CheckNumericalValue(answer);
                                        operandStack.Push(answer);
                                    }
                                    // 実数+画像 or 画像+実数
                                    else if ((firstOperand is double) || (secondOperand is double))
                                    {
                                        // 第1被演算子が実数
                                        if (firstOperand is double)
                                        {
                                            #region 実数+単一画像

                                            // Scalar on the left: the scalar stays first in every
                                            // operation, so for minus with value 10 and a pixel of
                                            // 3 the result pixel is 10 - 3 = 7, not -7.
                                            value = (double)firstOperand;
                                            image = (SimpleImage)secondOperand;
                                            sourceData = image.Data;
                                            // The null first argument keeps the image's position
                                            // as the second operand when asking AllocateImage for
                                            // the result image.
                                            answerTempImage = AllocateImage(null, image);
                                            answerData = answerTempImage.Data;
                                            // The loop is bounded by the result's length and reads
                                            // sourceData at the same index, so the source image
                                            // must have at least as many elements as the result.
                                            for (count1 = 0; count1 < answerData.Length; count1++)
                                            {
                                                answer = sourceData[count1];
                                                temp = 0.0;
                                                switch (operatorType)
                                                {
                                                    case OperatorType.plus:
                                                        temp = value + answer;
                                                        break;
                                                    case OperatorType.minus:
                                                        temp = value - answer;
                                                        break;
                                                    case OperatorType.multiply:
                                                        temp = value * answer;
                                                        break;
                                                    case OperatorType.divide:
                                                        temp = value / answer;
                                                        break;
                                                    // Unmatched operators leave the pixel at 0.0.
                                                    default:
                                                        break;
                                                }

                                                CheckNumericalValue(temp);
                                                answerData[count1] = temp;
                                            }

                                            operandStack.Push(answerTempImage);

                                            #endregion
                                        }
                                        // 第1被演算子が単一画像
                                        else if (secondOperand is double)
                                        {
                                            #region 単一画像+実数

                                            // Image on the left: the scalar is the right-hand
                                            // operand, so with a pixel of 3 and value 10 minus
                                            // gives 3 - 10 = -7.
                                            value = (double)secondOperand;
                                            sourceImage = (SimpleImage)firstOperand;
                                            sourceData = sourceImage.Data;
                                            // The image is passed as the first argument here, the
                                            // mirror of the scalar-first branch.
                                            answerTempImage = AllocateImage(sourceImage, null);
                                            answerData = answerTempImage.Data;
                                            for (count1 = 0; count1 < answerData.Length; count1++)
                                            {
                                                answer = sourceData[count1];
                                                temp = 0.0;
                                                switch (operatorType)
                                                {
                                                    case OperatorType.plus:
                                                        temp = answer + value;
                                                        break;
                                                    case OperatorType.minus:
                                                        temp = answer - value;
                                                        break;
                                                    case OperatorType.multiply:
                                                        temp = answer * value;
                                                        break;
                                                    case OperatorType.divide:
                                                        temp = answer / value;
                                                        break;
                                                    default:
                                                        break;
                                                }

                                                CheckNumericalValue(temp);
                                                answerData[count1] = temp;
                                            }

                                            operandStack.Push(answerTempImage);

                                            #endregion
                                        }
                                    }
                                    // 画像+画像
                                    else
                                    {
                                        // Image with image: the earlier-pushed image is x and the
                                        // later one is y, matching operand order for minus and
                                        // divide.
                                        xImageSrc = (SimpleImage)firstOperand;
                                        xDataSrc = xImageSrc.Data;
                                        yImageSrc = (SimpleImage)secondOperand;
                                        yDataSrc = yImageSrc.Data;
                                        answerImageSrc = AllocateImage(
                                            xImageSrc, yImageSrc);
                                        answerDataSrc = answerImageSrc.Data;
                                        // Both source arrays are read at every index of the
                                        // result, so each must be at least as long as the result
                                        // image's data.
                                        for (count1 = 0;
                                            count1 < answerDataSrc.Length; count1++)
                                        {
                                            x = xDataSrc[count1];
                                            y = yDataSrc[count1];
                                            temp = 0.0;
                                            switch (operatorType)
                                            {
                                                case OperatorType.plus:
                                                    temp = x + y;
                                                    break;
                                                case OperatorType.minus:
                                                    temp = x - y;
                                                    break;
                                                case OperatorType.multiply:
                                                    temp = x * y;
                                                    break;
                                                case OperatorType.divide:
                                                    // Division follows double arithmetic, so a zero
                                                    // pixel in y gives an infinity or NaN, which is then
                                                    // handed to CheckNumericalValue.
                                                    temp = x / y;
                                                    break;
                                                default:
                                                    break;
                                            }

                                            CheckNumericalValue(temp);
                                            answerDataSrc[count1] = temp;
                                        }

                                        operandStack.Push(answerImageSrc);
                                    }
                                }
                                // 関数演算子であれば
                                else if (IsFunc2(operatorType))
                                {
                                    // Two-argument functions pop in the same order as the
                                    // arithmetic operators: the second popped value is the first
                                    // argument.
                                    secondOperand = operandStack.Pop();
                                    firstOperand = operandStack.Pop();

                                    if ((firstOperand is double) && (secondOperand is double))
                                    {
                                        double val1, val2;
                                        val1 = (double)firstOperand;
                                        val2 = (double)secondOperand;
                                        answer1 = 0;
                                        switch (operatorType)
                                        {
                                            case OperatorType.pow:
                                                // pow takes the left operand as base and the right
                                                // as exponent, e.g. "2 3 pow" gives 8.
                                                answer1 = Math.Pow(val1, val2);
                                                break;
                                            case OperatorType.atan2:
                                                // Math.Atan2 treats its first argument as y and the
                                                // second as x, so atan2(1, 1) gives pi/4, which
                                                // becomes 45 when isDegree is set.
                                                answer1 = Math.Atan2(val1, val2);
                                                if (isDegree)
                                                {
                                                    answer1 = General.ToDegree(answer1);
                                                }
                                                break;
                                            default:
                                                break;
                                        }

                                        CheckNumericalValue(answer1);
                                        operandStack.Push(answer1);
                                    }
                                    else if ((firstOperand is double) || (secondOperand is double))
                                    {
                                        // 関数演算の第1被演算子が実数
                                        if (firstOperand is double)
                                        {
                                            #region 実数関数単一画像

                                            // Scalar as first function argument: each pixel
                                            // becomes the second argument, so pow yields value
                                            // raised to each pixel.
                                            value = (double)firstOperand;
                                            image = (SimpleImage)secondOperand;
                                            sourceData = image.Data;
                                            answerTempImage = AllocateImage(null, image);
                                            answerData = answerTempImage.Data;
                                            for (count2 = 0; count2 < answerData.Length; count2++)
                                            {
                                                answer = sourceData[count2];
                                                temp = 0.0;
                                                switch (operatorType)
                                                {
                                                    case OperatorType.pow:
                                                        temp = Math.Pow(value, answer);
                                                        break;
                                                    case OperatorType.atan2:
                                                        temp = Math.Atan2(value, answer);
                                                        if (isDegree)
                                                        {
                                                            temp = General.ToDegree(temp);
                                                        }
                                                        break;
                                                    default:
                                                        break;
                                                }

                                                CheckNumericalValue(temp);
                                                answerData[count2] = temp;
                                            }

                                            operandStack.Push(answerTempImage);

                                            #endregion
                                        }
                                        // 関数演算の第1被演算子が単一画像
                                        else if (secondOperand is double)
                                        {
                                            #region 単一画像関数実数

                                            // Image as first function argument: each pixel is the
                                            // base for pow and the y value for atan2, with the
                                            // scalar as the other argument.
                                            value = (double)secondOperand;
                                            sourceImage = (SimpleImage)firstOperand;
                                            sourceData = sourceImage.Data;
                                            answerTempImage = AllocateImage(sourceImage, null);
                                            answerData = answerTempImage.Data;
                                            for (count3 = 0; count3 < answerData.Length; count3++)
                                            {
                                                answer = sourceData[count3];
                                                temp = 0.0;
                                                switch (operatorType)
                                                {
                                                    case OperatorType.pow:
                                                        temp = Math.Pow(answer, value);
                                                        break;
                                                    case OperatorType.atan2:
                                                        temp = Math.Atan2(answer, value);
                                                        if (isDegree)
                                                        {
                                                            temp = General.ToDegree(temp);
                                                        }
                                                        break;
                                                    default:
                                                        break;
                                                }

                                                CheckNumericalValue(temp);
                                                answerData[count3] = temp;
                                            }

                                            operandStack.Push(answerTempImage);

                                            #endregion
                                        }
                                    }
                                    else
                                    {
                                        // Element-wise two-image functions: x from the
                                        // earlier-pushed image, y from the later one, both read at
                                        // every result index.
                                        xImageSrc = (SimpleImage)firstOperand;
                                        xDataSrc = xImageSrc.Data;
                                        yImageSrc = (SimpleImage)secondOperand;
                                        yDataSrc = yImageSrc.Data;
                                        answerImageSrc = AllocateImage(
                                            xImageSrc, yImageSrc);
                                        answerDataSrc = answerImageSrc.Data;
                                        for (count2 = 0;
                                            count2 < answerDataSrc.Length; count2++)
                                        {
                                            x = xDataSrc[count2];
                                            y = yDataSrc[count2];
                                            temp = 0.0;
                                            switch (operatorType)
                                            {
                                                case OperatorType.pow:
                                                    temp = Math.Pow(x, y);
                                                    break;
                                                case OperatorType.atan2:
                                                    temp = Math.Atan2(x, y);
                                                    if (isDegree)
                                                    {
                                                        temp = General.ToDegree(temp);
                                                    }
                                                    break;
                                                default:
                                                    break;
                                            }

                                            CheckNumericalValue(temp);
                                            answerDataSrc[count2] = temp;
                                        }

                                        operandStack.Push(answerImageSrc);
                                    }
                                }
                                // 単項演算子ならば
                                else
                                {
                                    // Anything not accepted by IsArithmetic4 or IsFunc2 is handled
                                    // as a one-operand operator taking a single popped value.
                                    operand = operandStack.Pop();
                                    if (operand is double)
                                    {
                                        double operand1;
                                        operand1 = (double)operand;
                                        // Starts at 0 so an operator not matched below pushes 0.
                                        answer1 = 0;
                                        switch (operatorType)
                                        {
                                            case OperatorType.exp:
                                                answer1 = Math.Exp(operand1);
                                                break;
                                            case OperatorType.sqrt:
                                                // Negative square-root inputs raise AoException,
                                                // which the outer catch reports to the form; zero is
                                                // allowed.
                                                if (operand1 < 0)
                                                {
                                                    throw new AoException("17: Out of sqrt argument range(< 0)");
                                                }
                                                answer1 = Math.Sqrt(operand1);
                                                break;
                                            case OperatorType.ln:
                                                // Both ln and log reject zero as well as negatives,
                                                // since the logarithm of zero is not finite.
                                                if (operand1 <= 0.0)
                                                {
                                                    throw new AoException("16: Out of log argument range(<= 0)");
                                                }
                                                answer1 = Math.Log(operand1);
                                                break;
                                            case OperatorType.log:
                                                if (operand1 <= 0.0)
                                                {
                                                    throw new AoException("16: Out of log argument range(<= 0)");
                                                }
                                                answer1 = Math.Log10(operand1);
                                                break;
                                            case OperatorType.asin:
                                                // The asin and acos input is checked against
                                                // arcArgRange before the call; the result is
                                                // converted to degrees afterwards when isDegree is
                                                // set.
                                                if (!arcArgRange.Contains(operand1))
                                                {
                                                    throw new AoException("15: Out of arc-trigonometric function's argument range(-1, 1)");
                                                }
                                                answer1 = Math.Asin(operand1);
                                                if (isDegree)
                                                {
                                                    answer1 = General.ToDegree(answer1);
                                                }
                                                break;
                                            case OperatorType.acos:
                                                if (!arcArgRange.Contains(operand1))
                                                {
                                                    throw new AoException("15: Out of arc-trigonometric function's argument range(-1, 1)");
                                                }
                                                answer1 = Math.Acos(operand1);
                                                if (isDegree)
                                                {
                                                    answer1 = General.ToDegree(answer1);
                                                }
                                                break;
                                            case OperatorType.sin:
                                                if (isDegree)
                                                {
                                                    // IsDegree90Times must see the degree value before
                                                    // it is replaced by radians; the check decides
                                                    // whether the sine is rounded afterwards.
                                                    bool is90Times;
                                                    is90Times = IsDegree90Times(operand1);
                                                    operand1 = General.ToRadian(operand1);
                                                    answer1 = Math.Sin(operand1);
                                                    if (is90Times)
                                                    {
                                                        // Rounding removes floating-point residue at
                                                        // multiples of 90 degrees, e.g. Math.Sin(Math.PI) is
                                                        // about 1.2e-16 rather than 0 for an input of 180.
                                                        answer1 = General.Round(answer1);
                                                    }
                                                }
                                                else
                                                {
                                                    // In radian mode no rounding is applied, so sin(pi)
                                                    // keeps its tiny residue.
                                                    answer1 = Math.Sin(operand1);
                                                }
                                                break;
                                            case OperatorType.cos:
                                                if (isDegree)
                                                {
                                                    // Same order as sin: test the degree value first,
                                                    // then convert, then round only for multiples of 90
                                                    // degrees.
                                                    bool is90Times;
                                                    is90Times = IsDegree90Times(operand1);
                                                    operand1 = General.ToRadian(operand1);
                                                    answer1 = Math.Cos(operand1);
                                                    if (is90Times)
                                                    {
                                                        answer1 = General.Round(answer1);
                                                    }
                                                }
                                                else
                                                {
                                                    answer1 = Math.Cos(operand1);
                                                }
                                                break;
                                            case OperatorType.tan:
                                                if (isDegree)
                                                {
                                                    // tan gets no multiple-of-90 rounding, so tan of 90
                                                    // degrees comes out as a very large finite number
                                                    // (about 1.6e16) rather than an error.
                                                    operand1 = General.ToRadian(operand1);
                                                }
                                                answer1 = Math.Tan(operand1);
                                                break;
                                            // Unary plus passes the value through and unary minus
                                            // negates it; both still go through
                                            // CheckNumericalValue.
                                            case OperatorType.unaryPlus:
                                                answer1 = operand1;
                                                break;
                                            case OperatorType.unaryMinus:
                                                answer1 = -operand1;
                                                break;
                                            default:
                                                break;
                                        }

                                        CheckNumericalValue(answer1);
                                        operandStack.Push(answer1);
                                    }
                                    else
                                    {
                                        #region 単項単一画像演算

                                        // A non-double operand of a unary operator is taken to be
                                        // an image and cast without a check.
                                        sourceImage = (SimpleImage)operand;
                                        sourceData = sourceImage.Data;
                                        // The result image is requested with the source as the
                                        // only shape reference, and every source element is mapped
                                        // into it.
                                        answerTempImage = AllocateImage(sourceImage, null);
                                        answerData = answerTempImage.Data;
                                        for (count3 = 0; count3 < answerData.Length; count3++)
                                        {
                                            answer = sourceData[count3];
                                            temp = 0.0;
                                            switch (operatorType)
                                            {
                                                case OperatorType.exp:
                                                    temp = Math.Exp(answer);
                                                    break;
                                                case OperatorType.sqrt:
                                                    // A single negative pixel aborts the whole run with
                                                    // AoException, leaving the pixels already computed
                                                    // in the partly filled result unused.
                                                    if (answer < 0)
                                                    {
                                                        throw new AoException("17: Out of sqrt argument range(< 0)");
                                                    }
                                                    temp = Math.Sqrt(answer);
                                                    break;
                                                case OperatorType.ln:
                                                    if (answer <= 0.0)
                                                    {
                                                        throw new AoException("16: Out of log argument range(<= 0)");
                                                    }
                                                    temp = Math.Log(answer);
                                                    break;
                                                case OperatorType.log:
                                                    if (answer <= 0.0)
                                                    {
                                                        throw new AoException("16: Out of log argument range(<= 0)");
                                                    }
                                                    temp = Math.Log10(answer);
                                                    break;
                                                case OperatorType.asin:
                                                    // Inverse-trigonometric range checks apply per
                                                    // pixel, so one out-of-range pixel fails the
                                                    // expression.
                                                    if (!arcArgRange.Contains(answer))
                                                    {
                                                        throw new AoException("15: Out of arc-trigonometric function's argument range(-1, 1)");
                                                    }
                                                    temp = Math.Asin(answer);
                                                    if (isDegree)
                                                    {
                                                        temp = General.ToDegree(temp);
                                                    }
                                                    break;
                                                case OperatorType.acos:
                                                    if (!arcArgRange.Contains(answer))
                                                    {
                                                        throw new AoException("15: Out of arc-trigonometric function's argument range(-1, 1)");
                                                    }
                                                    temp = Math.Acos(answer);
                                                    if (isDegree)
                                                    {
                                                        temp = General.ToDegree(temp);
                                                    }
                                                    break;
                                                case OperatorType.sin:
                                                    if (isDegree)
                                                    {
                                                        bool is90Times;
                                                        // As in the scalar case, the multiple-of-90 test
                                                        // uses the pixel in degrees before it is converted.
                                                        is90Times = IsDegree90Times(answer);
                                                        answer = General.ToRadian(answer);
                                                        temp = Math.Sin(answer);
                                                        if (is90Times)
                                                        {
                                                            temp = General.Round(temp);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        temp = Math.Sin(answer);
                                                    }
                                                    break;
                                                case OperatorType.cos:
                                                    if (isDegree)
                                                    {
                                                        bool is90Times;
                                                        is90Times = IsDegree90Times(answer);
                                                        answer = General.ToRadian(answer);
                                                        temp = Math.Cos(answer);
                                                        if (is90Times)
                                                        {
                                                            temp = General.Round(temp);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        temp = Math.Cos(answer);
                                                    }
                                                    break;
                                                case OperatorType.tan:
                                                    if (isDegree)
                                                    {
                                                        // tan of a pixel is only converted to radians, with
                                                        // no rounding step.
                                                        answer = General.ToRadian(answer);
                                                    }
                                                    temp = Math.Tan(answer);
                                                    break;
                                                case OperatorType.unaryPlus:
                                                    temp = answer;
                                                    break;
                                                case OperatorType.unaryMinus:
                                                    temp = -answer;
                                                    break;
                                                default:
                                                    break;
                                            }

                                            CheckNumericalValue(temp);
                                            answerData[count3] = temp;
                                        }

                                        operandStack.Push(answerTempImage);

                                        #endregion
                                    }
                                }
                            }
                            // ImageType型（画像マーカー）だったら
                            else if (firstOperand is ImageType)
                            {
                                // An image marker is resolved by its enum value as an index into
                                // imageList, and the image in that slot is pushed.
                                imageIndex = (ImageType)firstOperand;
                                image = imageList[(int)imageIndex];
                                operandStack.Push(image);
                            }
                            else
                            {
                                // Any token that is neither an operator nor an image marker must
                                // be a boxed double; another type would fail this unboxing cast.
                                scalarOperand = (double)firstOperand;
                                operandStack.Push(scalarOperand);
                            }
                            #endregion

                            // A stop request is checked after every token, so cancellation takes
                            // effect between tokens rather than inside a pixel loop.
                            if (imageOperandThread.WaitStop())
                            {
                                isError = true;
                                break;
                            }
                            // Reports the index of the token just processed to the form, where
                            // ImageOperandCallbackHandler uses it as the progress value.
                            imageOperandThread.InvokeMain(count);
                        }
                        if (isError == true)
                        {
                            // A stopped run discards the stack and goes straight back to waiting;
                            // continue still passes through the finally block.
                            continue;
                        }

                        // A well-formed expression leaves exactly one value; more or fewer entries
                        // means operands and operators did not balance.
                        if (operandStack.Count == 1)
                        {
                            // The remaining value is cast to an image, so the stored answer is
                            // expected to be an image rather than a scalar.
                            answerImage = (SimpleImage)operandStack.Pop();
                        }
                        else
                        {
                            throw new AoException("14: Unexpected error");
                        }

                        // After a successful run the thread waits here until the form signals that
                        // it is done with the result.
                        imageOperandThread.WaitStopInfinite();
                    }
                    catch (AoException e)
                    {
                        // Evaluation errors are passed to the form, and the thread waits there
                        // before returning to WaitStart.
                        imageOperandThread.InvokeMainAndWaitInfinite(e);
                        continue;
                    }
                }
                finally
                {
                    // Runs once per pass of the outer loop, after success, stop or error alike.
                    imageOperandThread.Complete();
                }
            }
        }

        /// <summary>
        /// 画像演算処理サブ スレッド用のクリティカル セクションから呼び出されるメソッドです。
        /// </summary>
        private void ImageOperandCallbackHandler()
        {
            object msg = null;
            // The message is the int sent by InvokeMain, or null when none was sent.
            msg = imageOperandThread.GetMsg();
            if (msg != null)
            {
                if (msg is int)
                {
                    int count;
                    int total;
                    count = (int)msg;
                    // The progress bar's Maximum is the total the reported count is compared with.
                    total = prgProgress.Maximum;
                    prgProgress.Value = count;

                    // When the reported count reaches the bar's maximum, the handler calls
                    // btnExec_Click as though the button had been clicked.
                    if (count == total)
                    {
                        btnExec_Click(this, EventArgs.Empty);
                    }
                }
            }
            else if (imageOperandThread.IsError == true)
            {
                btnExec_Click(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 画像情報を設定します。
        /// </summary>
        /// <param name="sourceIndex">ソース画像のインデックス</param>
        private void SetImageInfo([In]Point sourceIndex)
        {
            string info = null;
            byte[] v1, v2;
            v1 = null;
            v2 = null;
            int index;
            // The text starts with the coordinates and gains a section for each image that is
            // present.
            info = string.Format(imageCoordinateInfo, sourceIndex.X, sourceIndex.Y);
            if (IsLeftImage())
            {
                int width;
                // Pixels are stored row by row, so the index is y times width plus x; with width
                // 640 the point (10, 2) maps to 2 * 640 + 10 = 1290.
                index = sourceIndex.Y * imageList[0].PixelSize.Width + sourceIndex.X;
                width = imageList[0].PixelSize.Width;

                v1 = new byte[4];
                for (int count = 0; count < v1.Length; count++)
                {
                    // Slots 0 to 3 of imageList belong to the left image; each value is cast to
                    // uint and only its low 8 bits are kept, so 300.0 shows as 44.
                    v1[count] = (byte)((uint)imageList[count].Data[index] & 0xff);
                }

                info += string.Format(leftImageIntensity,
                    v1[0], v1[1], v1[2], v1[3]);
            }
            if (IsRightImage())
            {
                int width;
                // The right image uses slots 4 to 7 and its own width from slot 4.
                index = sourceIndex.Y * imageList[4].PixelSize.Width + sourceIndex.X;
                width = imageList[4].PixelSize.Width;

                v2 = new byte[4];
                for (int count = 0; count < v2.Length; count++)
                {
                    // The count + 4 offset moves the loop into the right image's slots while v2 is
                    // still filled from index 0.
                    v2[count] = (byte)((uint)imageList[count + 4].Data[index] & 0xff);
                }

                info += string.Format(rightImageIntensity,
                    v2[0], v2[1], v2[2], v2[3]);
            }
            if (answerImage != null)
            {
                double v;
                int width;
                index = sourceIndex.Y * answerImage.PixelSize.Width + sourceIndex.X;
                width = answerImage.PixelSize.Width;

                // The answer image is shown as its raw double value, without the 8-bit reduction
                // used for the source images.
                v = answerImage.Data[index];

                info += string.Format(answerImageIntensity, v);
            }
            if (imbRgbComposition.ImageColor != null)
            {
                int width;
                Color value;
                int r, g, b;
                // The RGB composition view has its own pixel size, so its width comes from
                // ImageColorSize rather than from imageList.
                width = imbRgbComposition.ImageColorSize.Width;
                index = sourceIndex.Y * width + sourceIndex.X;
                value = imbRgbComposition.ImageColor[index];
                r = value.R;
                g = value.G;
                b = value.B;

                info += string.Format(rgbCompositionIntensity, r, g, b);
            }

            // The label receives only the sections whose images exist, in the order left, right,
            // answer, RGB.
            lblImageInfo.Text = info;
        }

        /// <summary>
        /// 履歴を書き込みます。
        /// </summary>
        private void WriteLineLog()
        {
            string message = null;
            // Without an open log writer the history is not recorded at all.
            if (this.logWriter == null)
            {
                return;
            }

            message = null;
            try
            {
                int count;
                string temp;
                string data;
                // Each variable field contributes one column; an empty field still writes its
                // separator, so with V2 empty the line has two separators in a row and the later
                // columns stay in place.
                for (count = 0; count < txtVList.Length; count++)
                {
                    temp = txtVList[count].Text;
                    if (!string.IsNullOrEmpty(temp))
                    {
                        this.logWriter.Write(temp);
                    }
                    this.logWriter.Write(comma);
                }

                this.logWriter.Write(this.txtAnswer.Text);
                this.logWriter.Write(comma);
                // To1Line flattens the expression text before it is written, so each history entry
                // ends up as one line.
                data = To1Line(txtExpression.Text);
                this.logWriter.WriteLine(data);
                // Flushing after every entry puts each line into the underlying stream as soon as
                // it is written.
                this.logWriter.Flush();
            }
            catch (EncoderFallbackException e0)
            {
                message = e0.Message;
            }
            catch (NotSupportedException e1)
            {
                message = e1.Message;
            }
            catch (ObjectDisposedException e2)
            {
                message = e2.Message;
            }
            catch (IOException e3)
            {
                message = e3.Message;
            }

            if (message != null)
            {
                // The failure text is appended to a fixed prefix and shown in a modal message box;
                // the writer is left as it is.
                message = string.Format("28: Failed to write log:") + message;
                MessageBox.Show(
                    message,
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.DefaultDesktopOnly);
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// <see cref="Image2Calculator"/> クラスの新しいインスタンスを構築します。
        /// </summary>
        public Image2Calculator()
        {
            // Set first, outside the try, so the field has its value even if later initialization
            // fails.
            this.degree90 = 90.0;
            bool isInitialized;
            // Becomes true only after the last step succeeds; the finally block uses it to dispose
            // a partly built form.
            isInitialized = false;
            try
            {
                this.expressionOffset = 0;
                this.factorOffset = 0;

                this.sourceExpressionPosList = null;

                this.prevFactor = FactorType.none;

                this.operatorStack = null;
                this.operandStack = null;
                this.reversePolishNotation = null;

                this.isVList = null;
                this.vList = null;

                // One slot per entry in imageTexts; SetImageInfo reads slots 0 to 7, so this array
                // must have at least eight entries.
                this.imageList = new SimpleImage[imageTexts.Length];
                this.answerImage = null;

                this.imageOperandThread = null;

                this.logWriter = null;

                // The button, radio and text-box arrays below reference designer-created controls,
                // so they must be built after InitializeComponent.
                this.InitializeComponent();

                // The order of this array matters to any code that looks up buttons by position.
                this.btnList = new Button[]{
                    this.btnPlus,
                    this.btnMinus,
                    this.btnMultiply,
                    this.btnDivide,

                    this.btnDot,
                    this.btn0,
                    this.btn1,
                    this.btn2,

                    this.btn3,
                    this.btn4,
                    this.btn5,
                    this.btn6,

                    this.btn7,
                    this.btn8,
                    this.btn9,
                    this.btnPi,

                    this.btnLeftParenthesis,
                    this.btnRightParenthesis,
                    this.btnExp,
                    this.btnPow,

                    this.btnSqrt,
                    this.btnLn,
                    this.btnLog,
                    this.btnSin,

                    this.btnCos,
                    this.btnTan,
                    this.btnL,
                    this.btnR,

                    this.btnV1,
                    this.btnV2,
                    this.btnV3};

                this.trigonometricBtnList = new Button[]{
                    this.btnSin,
                    this.btnCos,
                    this.btnTan};

                this.colorSelectionList = new RadioButton[]{
                    this.rdoR,
                    this.rdoG,
                    this.rdoB,
                    this.rdoMax,};

                this.txtVList = new TextBox[]{
                    this.txtV1,
                    this.txtV2,
                    this.txtV3};

                // Per-variable flags and values sized to match the variable text boxes, one entry
                // each.
                this.isVList = new bool[txtVList.Length];
                this.vList = new double[txtVList.Length];

                // Both source image boxes accept drag-and-drop, as does the expression box below.
                this.imbL.AllowDrop = true;
                this.imbR.AllowDrop = true;

                this.txtExpression.AllowDrop = true;
                this.txtExpression.ContextMenu = null; // Mono's own text box menu would win over mnuExpression.
                this.txtExpression.ContextMenuStrip = mnuExpression;

                this.imbAnswer.ContextMenuStrip = mnuAnswer;
                this.imbRgbComposition.ContextMenuStrip = mnuRgbComposition;

                this.KeyPreview = true;

                int count;
                for (count = 0; count < this.txtVList.Length; count++)
                {
                    // Clearing the strip leaves the variable boxes without the form's context
                    // menus.
                    this.txtVList[count].ContextMenuStrip = null;
                }

                Assembly thisExe;
                ResourceManager rm;
                thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                // The resource base name is the assembly's simple name followed by
                // resourceFileName, and the icon is looked up inside that resource set.
                rm = new ResourceManager(
                    thisExe.GetName().Name + resourceFileName, thisExe);
                this.Icon = (Icon)rm.GetObject(iconResourceName);

                isInitialized = true;
            }
            finally
            {
                if (isInitialized == false)
                {
                    // If any step above throws, the form is disposed before the exception leaves
                    // the constructor.
                    base.Dispose(true);
                }
            }
        }
        #endregion

        #region Disposeメソッド
        /// <summary>
        /// コンポーネントを解放します。
        /// </summary>
        private void DisposeComponents()
        {
            // The designer container is null when no component was added to it, so it is disposed
            // only if present.
            if (components != null)
            {
                components.Dispose();
            }
        }
        #endregion
    }
}
