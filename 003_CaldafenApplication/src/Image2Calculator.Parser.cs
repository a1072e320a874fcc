/*
 * Turns a calculator expression into a reverse Polish notation list and then evaluates that list.
 * ParseExpression calls ParseFactor again and again, each time on whatever text the last call
 * left. Each call uses prevFactor to decide what comes next. After none or an operator it reads an
 * operand, which is pi, a variable, an image name, a param, a func or a number. After an operand
 * it reads one arithmetic operator, which goes through operatorStack by priority. Each call adds
 * its token to reversePolishNotation and advances expressionOffset, and it sets factorOffset
 * before ShowExpressionErrorPos when it rejects input. ExecNormalCalculator then walks the list
 * with a fresh operandStack, and GetVList fills the variable values that ParseFactor reads.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Caldafen.Common;
using Caldafen.Image;

namespace Caldafen.Application
{
	public partial class Image2Calculator : System.Windows.Forms.Form
	{
		#region 인자에 상수 매핑에 따른 논리 연산

		/// <summary>
		/// True for every factor kind that leaves a value behind; ParseFactor uses this to decide
		/// that the next token must be an operator.
		/// </summary>
		[return : MarshalAs(UnmanagedType.U1)]
		bool IsOperand([In] FactorType t)
		{
			switch(t)
			{
				case FactorType.func1:
				case FactorType.func2:
				case FactorType.digits:
				case FactorType.constant:
				case FactorType.image:
				case FactorType.variable:
				case FactorType.param:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Pops from the top, so the most recently pushed operator is appended first; for a stack
		/// holding plus then multiply, the list gets multiply and then plus.
		/// </summary>
		void PopAllOperatorStack()
		{
			while(operatorStack.Count > 0)
			{
				OperatorType op = (OperatorType)operatorStack.Pop();
				reversePolishNotation.Add(op);
			}
		}

		/// <summary>
		/// op1 is the operator already on the stack and op2 is the incoming one; true means op1 is
		/// popped first. A stacked plus or minus yields only to another plus or minus, so 2+3*4
		/// becomes 2 3 4 * +. A stacked multiply is kept only when divide arrives. Divide and any
		/// other stacked operator are always popped, so 8/4*2 becomes 8 4 / 2 * and gives 4.
		/// </summary>
		[return : MarshalAs(UnmanagedType.U1)]
		bool IsHigherOrEqualPriority([In] OperatorType op1, [In] OperatorType op2)
		{
			bool b;

			if(op1 == OperatorType.plus || op1 == OperatorType.minus)
			{
				if(op2 == OperatorType.plus || op2 == OperatorType.minus)
				{
					b = true;
				}
				else
				{
					b = false;
				}
			}
			else if(op1 == OperatorType.multiply)
			{
				if(op2 == OperatorType.divide)
				{
					b = false;
				}
				else
				{
					b = true;
				}
			}
			else
			{
					b = true;
			}

			return b;
		}

		/// <summary>
		/// Reads each variable text box into the parallel arrays vList and isVList by index, which
		/// assumes both arrays are at least as long as txtVList.
		/// </summary>
		void GetVList()
		{
			int c;
			double d;
			bool b;
			string t=null;

			for(c=0;c<txtVList.Length;++c)
			{
				t = txtVList[c].Text;
				b = false;
				d = 0;

				// On a parse failure or a value outside limitRange, vList[c] keeps its previous
				// number, but isVList[c] becomes false, so ParseFactor rejects that variable.
				if(double.TryParse(t, out d))
				{
					// 사용자가 입력한 수가 한계 범위 안에 있는지 평가
					if(limitRange.Contains(d))
					{
						double tmp = d;
						vList[c] = tmp;
						b = true;
					}
				}

				isVList[c] = b;
			}
		}

		/// <summary>
		/// Reacts only to the Return key, and GetVList refreshes every variable, not just the
		/// edited one.
		/// </summary>
		void ExecFromVariable([In] KeyEventArgs e, [In] TextBox txtV, [In] Button btnV)
		{
			int  c;
			string t=null;

			if(e.KeyData == Keys.Return)
			{
				// 사용자의 입력값에 오류가 없으면 변수값 설정
				GetVList();

				for(c=0;c<txtVList.Length;++c)
				{
					if(txtV == txtVList[c])
					{
						if(isVList[c])
						{
							// 수식을 입력하지 않았으면 수식 계산하지 않음
							if(string.IsNullOrWhiteSpace(txtExpression.Text))
							{
								break;
							}

							// 수식에 변수가 포함되어 있으면 수식 계산 실행
							t = ToInsertText(btnV);

							// Recalculates only when the expression text contains the text that
							// btnV would insert, so editing an unused variable triggers no
							// evaluation.
							if(txtExpression.Text.IndexOf(t) >= 0)
							{
								btnExec_Click(null, EventArgs.Empty);
							}
						}
						else
						{
                            MessageBox.Show("6: Invalid variable", Text, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);

							break;
						}
					}
				}
			}
		}

		#endregion

		#region 수식에 관한 논리 연산

		/// <summary>
		/// Each ParseFactor call consumes exactly one token and returns the remaining text, or null
		/// when nothing is left or no further token is expected.
		/// </summary>
		void ParseExpression([In] string expression, [In] ArrayList paramList, [In] ArrayList funcParamList)
		{
			string tmp = null;

			// 수식을 입력하지 않았으면 계산하지 않음. throw 인스 강제 발생
			if(string.IsNullOrEmpty(expression))
			{
				throw new AoException("0:Expression not found");
			}

			// 수식에 대한 논리 연산 실행
			tmp = ParseFactor(expression, paramList, funcParamList);

			while(tmp != null)
			{
				tmp = ParseFactor(tmp, paramList, funcParamList);
			}
		}

		/// <summary>
		/// Reads one token from the start of expression and returns the rest, or null. When an
		/// operand ends with exactly one character left over, that call throws, because a lone
		/// character cannot be both an operator and the operand after it. For example, "pi)" or
		/// "pi+" fails here.
		/// </summary>
		string ParseFactor([In] string expression, [In] ArrayList paramList, [In] ArrayList funcParamList)
		{
			int    c;
			int    d, e, f;
			int    i;
			int    j;
			string s;

			bool b1 = prevFactor == FactorType.none;
			bool b2 = prevFactor == FactorType.arithmetic4;

			// Operand position: the searches below run in a fixed order (constants and variables,
			// images, param, func, number), and the first match returns.
			if(b1 || b2)
			{
				// 계산 중에 정의된 상수 및 변수들인 Constants[], Variables[] 배열에 대한 검색(pi, v1~v24도 포함하여 검색해야 함)
				for(d=0;d<constAndVarTexts.Length;++d)
				{
					string constAndVarText = constAndVarTexts[d];
					c = constAndVarText.Length;

					if(expression.Length < c)
					{
						continue;
					}

					string constAndVarTemp = expression.Substring(0, c);

					// The match is a case-sensitive prefix test. The first entry in array order
					// wins, so a shorter name placed before a longer one that begins with it would
					// take the match.
					if(string.Compare(constAndVarText, constAndVarTemp, false) == 0)
					{
						FactorType t = FactorType.unknown;

						// Entry 0 stands for pi. Entry d from 1 up maps to variable slot d-1, so
						// entry 3 reads vList[2] and isVList[2].
						if(d == 0)
						{
							reversePolishNotation.Add(Math.PI);
							t =	FactorType.constant;
						}
						else
						{
							int j2 = d - 1;

							if(isVList[j2] == false)
							{
								factorOffset = 0;
								ShowExpressionErrorPos();
								throw new AoException("6: Invalid variable");
							}

							double value = vList[j2];
							reversePolishNotation.Add(value);
							t = FactorType.variable;
						}

						j  = expression.Length - c;
						s = null;

						if(j > 0)
						{
							// 2자 미만일 경우는 찌꺼기
							if(j < 2)
							{
								factorOffset = c;
								ShowExpressionErrorPos();
								throw new AoException("3:Unrecognizable factor, maybe mismatched parenthesis");
							}

							s = expression.Substring(c, j);
						}

						prevFactor = t;
						expressionOffset += c;

						return s;
					}
				}

				// 계산 중에 정의된 상수 및 변수들인 Images[] 배열에 대한 검색(zero, x, y, r, t 도 포함하여 검색해야 함)
				for(c=0;c<imageTexts.Length;++c)
				{
					string imageText = imageTexts[c];
					d = imageText.Length;

					if(expression.Length < d)
					{
						continue;
					}

					string imageExpression = expression.Substring(0, d);

					if(string.Compare(imageText, imageExpression, false) == 0)
					{
						reversePolishNotation.Add((ImageType)c);

						i = expression.Length - d;
						s = null;

						if(i > 0)
						{
							// 2자 미만일 경우는 찌꺼기
							if(i < 2)
							{
								factorOffset = d;
								ShowExpressionErrorPos();
								throw new AoException("3:Unrecognizable factor, maybe mismatched parenthesis");
							}

							s = expression.Substring(d, i);
						}

						prevFactor = FactorType.image;
						expressionOffset += d;

						return s;
					}
				}

				// 계산 중에 정의되 매개 변수 param을 포함하는 지에 대한 검색
				if(expression.Length > param.Length)
				{
					// The first digit after the param text sits at index c and is taken without a
					// check. The loop then extends d over further digits starting at c+1. With
					// param of length 5 and "…12+3", the loop stops at '+' with d=6, and argnoText
					// is "12".
					c = param.Length;
					string paramText = expression.Substring(0, c);

					if(string.Compare(param, paramText, false) == 0)
					{
						d = c;
						string argnoText;

						for(int j2=c+1;j2<expression.Length;++j2)
						{
							char t = expression[j2];

							if(char.IsDigit(t))
							{
								++d;
							}
							else
							{
								break;
							}
						}

						argnoText = expression.Substring(c, d-c+1);
						int paramIndex = 0;

						if(int.TryParse(argnoText, out paramIndex))
						{
							reversePolishNotation.Add(paramIndex);
						}

						// The error offset and expressionOffset advance by the length of the
						// listed parameter text plus 2, not by the characters taken from
						// expression.
						s = (string)paramList[paramIndex];
						int paramTokenLength = s.Length + 2;

						j = expression.Length - (d+1);
						s = null;

						if(j > 0)
						{
							// 2자 미만일 경우는 찌꺼기
							if(j < 2)
							{
								factorOffset = paramTokenLength;
								ShowExpressionErrorPos();
								throw new AoException("3:Unrecognizable factor, maybe mismatched parenthesis");
							}

							s = expression.Substring(d+1, j);
						}

						prevFactor = FactorType.param;
						expressionOffset += paramTokenLength;

						return s;
					}
				}

				// 계산 중에 정의된 함수 func를 포함하는 지에 대한 검색
				if(expression.Length >= func.Length + 3)
				{
					// The layout is: the func text, operator-number digits, one separator
					// character, then argument-index digits. With func of length 4, op digits at
					// 4-5 and an argument digit at 7, e ends at 5, the separator is at 6, offset
					// is 7, and the rest starts at 8.
					c = func.Length;
					string funcText = expression.Substring(0, c);

					if(string.Compare(func, funcText, false) == 0)
					{
						e = c;

						for(int j2=c+1;j2<expression.Length;++j2)
						{
							char t = expression[j2];

							if(char.IsDigit(t))
							{
								++e;
							}
							else
							{
								break;
							}
						}

						funcText = expression.Substring(c, e-c+1);
						int opNum = 0;
						int.TryParse(funcText, out opNum);
						++e;

						int offset = e+1;
						e = offset;

						for(int j2=offset+1;j2<expression.Length;++j2)
						{
							char t = expression[j2];

							if(char.IsDigit(t))
							{
								++e;
							}
							else
							{
								break;
							}
						}

						funcText = expression.Substring(offset, e-offset+1);
						short argIndex = 0;
						short.TryParse(funcText, out argIndex);
						s = (string)funcParamList[argIndex];
						int firstArgLength = s.Length;

						int secondArgLength = 0;

						FactorType factorType = FactorType.func1;
						// The postfix increment pushes the first argument index and then moves argIndex
						// on to the second argument's slot.
						reversePolishNotation.Add(argIndex++);

						// Two-argument functions take the next funcParamList slot as their second
						// argument and add one extra character, the separator, to the token
						// length.
						if(opNum == (int)OperatorType.atan2 || opNum == (int)OperatorType.pow)
						{
							s = (string)funcParamList[argIndex];
							secondArgLength = s.Length + 1;
							reversePolishNotation.Add(argIndex);
							factorType = FactorType.func2;
						}
						// The displayed token length is the operator's enum name plus the argument
						// texts plus 2, and it drives expressionOffset and error positions.
						int funcTokenLength = ((OperatorType)opNum).ToString().Length + firstArgLength + secondArgLength + 2;

						reversePolishNotation.Add((OperatorType)opNum);

						j = expression.Length - (e+1);
						s = null;

						if(j > 0)
						{
							// 2자 미만일 경우는 찌꺼기
							if(j < 2)
							{
								factorOffset = funcTokenLength;
								ShowExpressionErrorPos();
								throw new AoException("3:Unrecognizable factor, maybe mismatched parenthesis");
							}

							s = expression.Substring(e+1, j);
						}

						prevFactor = factorType;
						expressionOffset += funcTokenLength;

						return s;
					}
				}

				// Number scan: index 0 is always taken, so a leading sign or digit passes and
				// TryParse judges it later. j tracks the last index that belongs to the number,
				// and f counts decimal points, with a second point rejected.
				j = 0;
				f = 0;

				char t1;
				// 수를 찾는다.
				for(d=1;d<expression.Length;d++)
				{
					t1 = expression[d];

					if(char.IsDigit(t1) || t1 == dot) 
					{
						if(t1 == dot)
						{
							if(f == 0)
							{
								f++;
							}
							else
							{
								factorOffset = d;
								ShowExpressionErrorPos();
								throw new AoException("8: Not a numerical value");
							}
						}

						j = d;
					} 
					else if(t1 == exponent || t1 == char.ToUpper(exponent)) 
					{
						// An exponent needs an optional sign and then at least one digit. Its
						// digits run until the next arithmetic character, and any other character
						// throws. For "1.5e-3+2", c moves past '-', j becomes 5 and the scan stops
						// at '+'.
						c = d+1;

						if(c > expression.Length-1)
						{
							factorOffset = c-1;
							ShowExpressionErrorPos();
							throw new AoException("8: Not a numerical value");
						}

						if(expression[c]==plus || expression[c]==minus)
						{
							++c;
						}
						else
						{
							if(!char.IsDigit(expression[c]))
							{
								factorOffset = c;
								ShowExpressionErrorPos();
								throw new AoException("8: Not a numerical value");
							}
						}

						if(c > expression.Length-1)
						{
							factorOffset = c-1;
							ShowExpressionErrorPos();
							throw new AoException("8: Not a numerical value");
						}

						for(;c<expression.Length;++c)
						{
							t1 = expression[c];

							if(IsArithmetic4(t1))
							{
								break;
							}
							else if(char.IsDigit(t1))
							{
								j = c;
							}
							else
							{
								factorOffset = c;
								ShowExpressionErrorPos();
								throw new AoException("8: Not a numerical value");
							}
						}
						break;
					} 
					else
					{
						if(!IsArithmetic4(t1))
						{
							factorOffset = d;
							ShowExpressionErrorPos();
							throw new AoException("8: Not a numerical value");
						}

						break;
					}
				}	
				double tmp = 0;
				// j turns from the last index into a length. For "12.5*3", j goes from 3 to 4,
				// giving "12.5" with "*3" left over.
				j++;
				string valueText = expression.Substring(0,j);
 
				if(double.TryParse(valueText, out tmp))
				{
					RangeD r = limitRange;

					if(r.Contains(tmp) == false)
					{
						factorOffset = 0;
						ShowExpressionErrorPos();
						string errorText = string.Format("7: Out of float range({0:g}, {1:g})", r.Lower, r.Upper);
						throw new AoException(errorText);
					}

					reversePolishNotation.Add(tmp);
				}
				else
				{
					factorOffset = 0;
					ShowExpressionErrorPos();
					throw new AoException("9: Undefined function or operator not found, or not a numerical value");
				}

				// A one-character input skips the scan loop entirely and is parsed whole, with e=0
				// and nothing returned.
				e = expression.Length - j;
				s = null;

				// 2자 미만일 경우는 찌꺼기
				if(e > 0)
				{
					if(e < 2)
					{
						factorOffset = j;
						ShowExpressionErrorPos();
						throw new AoException("3:Unrecognizable factor, maybe mismatched parenthesis");
					}

					s = expression.Substring(j, e);
				}

				prevFactor = FactorType.digits;
				expressionOffset += j;

				return s;
			}
			
			// Operator position: only a single arithmetic character is accepted here, and anything
			// else throws "5".
			if(IsOperand(prevFactor))
			{
				char t = expression[0];

				if(IsArithmetic4(t))
				{
					OperatorType op = ToOperatorType(t);

					// Standard shunting-yard step: any stacked operator that IsHigherOrEqualPriority
					// reports as binding at least as tightly as the new one is popped first. This
					// keeps evaluation left to right, so for example 8-3-2 gives 3.
					while(operatorStack.Count > 0)
					{
						OperatorType stackedOp = (OperatorType)operatorStack.Peek();

						if(IsHigherOrEqualPriority(stackedOp, op))
						{
							reversePolishNotation.Add(stackedOp);
							operatorStack.Pop();
						}
						else
						{
							break;
						}
					}

					operatorStack.Push(op);

					// Unlike operands, an operator may end the text, and then null is returned.
					// Even one remaining character is passed on, because an operand must follow.
					d = 1;
					e = expression.Length - 1;
					s = null;

					if(e > 0)
					{
						s = expression.Substring(d, e);
					}

					prevFactor   = FactorType.arithmetic4;
					expressionOffset += d;

					return s;
				}
			
				factorOffset = 0;
				ShowExpressionErrorPos();
				throw new AoException("5: Operator not found");
			}
			
			// Any other prevFactor value reads nothing and stops the ParseExpression loop.
			return null;
		}

		#endregion

		#region 영상 연산에 관한 함수

		/// <summary>
		/// Picks an output image that is not one of the imageList entries, compared with ==. image2
		/// is looked at only when image1 is null. If neither can be used, a new image is made with
		/// the size of the first non-null imageList entry, or 0×0 when all entries are null.
		/// </summary>
		SimpleImage AllocateImage([In] SimpleImage image1, [In] SimpleImage image2)
		{
			int c;
			SimpleImage image = null;

			if(image1 != null)
			{
				bool isNotContain = false;

				for(int j=0;j<imageList.Length;++j)
				{
					if(image1 == imageList[j])
					{
						isNotContain = true;
						break;
					}
				}

				if(isNotContain == false)
				{
					image = image1;
				}
			}
			else if(image2 != null)
			{
				bool isNotContain = false;

				for(c=0;c<imageList.Length;++c)
				{
					if(image2 == imageList[c])
					{
						isNotContain = true;
						break;
					}
				}

				if(isNotContain == false)
				{
					image = image2;
				}
			}

			if(image == null)
			{
				Size size = new Size(0, 0);

				for(c=0;c<imageList.Length;++c)
				{
					if(imageList[c] != null)
					{
						size = imageList[c].PixelSize;
						break;
					}
				}

				image = new SimpleImage(size);
			}

			return image;
		}

		#endregion 영상 연산에 관한 함수

		#region 계산에 관한 함수

		/// <summary>
		/// Evaluates reversePolishNotation from left to right with a new operandStack. Entries that
		/// are neither OperatorType nor double, such as the boxed ints, shorts and ImageType values
		/// added by ParseFactor, are skipped here. Popping an empty Stack throws
		/// InvalidOperationException.
		/// </summary>
		void ExecNormalCalculator()
		{ 
			double x;
			double alpha, c;
			bool isDegree = rdoDegree.Checked;
			OperatorType p;

			operandStack = new Stack();

			object obj = null;

			bool isSin;
			
			for(int j=0;j<reversePolishNotation.Count;++j)
			{
				obj = reversePolishNotation[j];

				if(obj is OperatorType)
				{
					p = (OperatorType)obj;

					if(IsArithmetic4(p))
					{
						// The right operand is popped first, so for 8 3 - x is 3, alpha is 8, and
						// the result is 5.
						x = (double)operandStack.Pop();
						alpha  = (double)operandStack.Pop();
						c = 0;

						switch(p)
						{
							case OperatorType.plus:
								c = alpha + x;
								break;
							case OperatorType.minus :
								c = alpha - x;
								break;
							case OperatorType.multiply:
								c = alpha * x;
								break;
							case OperatorType.divide:
								c = alpha / x;
								break;
						}

						CheckNumericalValue(c);
						operandStack.Push(c);
					}
					else
					{
						c = 0;

						if(IsFunc2(p))
						{
							// For atan2, the value pushed first is the y argument; the result is
							// converted to degrees when the degree option is checked.
							x = (double)operandStack.Pop();
							alpha = (double)operandStack.Pop();

							switch(p)
							{
								case OperatorType.pow:
									c = Math.Pow(alpha, x);
									break;
								case OperatorType.atan2:
								{
									c = Math.Atan2(alpha, x);

									if(isDegree)
									{
										c = General.ToDegree(c);
									}

									break;
								}
							}
						}
						else
						{
							// One-operand functions take degrees as input for tan, sin and cos,
							// and give degrees as output for asin and acos, when the degree option
							// is checked. An operator missing from this switch yields 0.
							alpha = (double)operandStack.Pop();

							switch(p)
							{
								case OperatorType.exp:
									c = Math.Exp(alpha);
									break;
								case OperatorType.unaryPlus:
									c = alpha;
									break;
								case OperatorType.unaryMinus:
									c = -alpha;
									break;
								case OperatorType.sqrt:
									if(alpha < 0)
									{
										throw new AoException("17: Out of sqrt argument range(< 0)");
									}
									c = Math.Sqrt(alpha);
									break;
								case OperatorType.ln:
									if(alpha <= 0)
									{
										throw new AoException("16: Out of log argument range(<= 0)");
									}
									c = Math.Log(alpha);
									break;
								case OperatorType.log:
									if(alpha <= 0)
									{
										throw new AoException("16: Out of log argument range(<= 0)");
									}
									c = Math.Log10(alpha);
									break;
								case OperatorType.asin:
								{
									RangeD r = arcArgRange;

									if(r.Contains(alpha) == false)
									{
										throw new AoException("15: Out of arc-trigonometric function's argument range(-1, 1)");
									}

									c = Math.Asin(alpha);

									if(isDegree)
									{
										c = General.ToDegree(c);
									}

									break;
								}
								case OperatorType.acos:
								{
									RangeD r = arcArgRange;

									if(r.Contains(alpha) == false)
									{
										throw new AoException("15: Out of arc-trigonometric function's argument range(-1, 1)");
									}

									c = Math.Acos(alpha);

									if(isDegree)
									{
										c = General.ToDegree(c);
									}

									break;
								}
								case OperatorType.tan:
									if(isDegree)
									{
										alpha = General.ToRadian(alpha);
									}

									c = Math.Tan(alpha);
									break;
								case OperatorType.sin:
									if(isDegree)
									{
										// The angle is tested before conversion to radians. When
										// IsDegree90Times is true, the sine result is passed
										// through General.Round. tan gets no such step.
										isSin = IsDegree90Times(alpha);

										alpha = General.ToRadian(alpha);
										c = Math.Sin(alpha);

										if(isSin)
										{
											c = General.Round(c);
										}
									}
									else
									{
										c = Math.Sin(alpha);
									}
									break;
								case OperatorType.cos:
									if(isDegree)
									{
										isSin = IsDegree90Times(alpha);

										alpha = General.ToRadian(alpha);
										c = Math.Cos(alpha);

										if(isSin)
										{
											c = General.Round(c);
										}
									}
									else
									{
										c = Math.Cos(alpha);
									}
									break;
							}
						}
						
						CheckNumericalValue(c);
						operandStack.Push(c);
					}
				}
				else if(obj is double)
				{
					double val = (double)obj;

					operandStack.Push(val);
				}
			}

			double tmp;

			// A well-formed expression leaves exactly one value on the stack. Leftover or missing
			// values end in error "14", and then the answer box is not changed.
			if(operandStack.Count == 1)
			{
				tmp = (double)operandStack.Pop();
				double d1 = tmp;
				txtAnswer.Text = d1.ToString();
				WriteLineLog();
			}
			else
			{
				throw new AoException("14: Unexpected error");
			}
		}

		#endregion
	}
}
