/*
 * A two-row calculator: digits build the first operand in the top row, an operator is appended to
 * that row and moves input to the bottom row, and "=" parses both rows, computes one binary
 * operation and puts the result back in the top row as the next first operand. activeString
 * mirrors the text of whichever row firstRowActive points to, and the length limit and the zero
 * and decimal point checks read it rather than the labels. Each panel refresh resets the display
 * to "0" and sends no server request.
 */
using UnityEngine;

public class Calculator : GeneralPanel {
	
	public UILabel firstRowLbl;
	public UILabel secondRowLbl;
	
	/// <summary>
	/// Which row receives typed characters: true for the top row, false for the bottom row between
	/// an operator press and "=".
	/// </summary>
	private bool firstRowActive = false;
	private string activeString;
	/// <summary>
	/// Operator chosen at the last operator press; "=" branches on it and also checks it to catch
	/// division by zero.
	/// </summary>
	private string activeOperation;
    
    public override string GetPanelTitle() {
		
		return "Calculator";
	}
	
	public override PanelType GetPanelType() {
		
		return PanelType.PanelTypeInfoLinksCalculator;
	}	
    
    public override void UpdateServerInfo(bool isBackBtn = false) {
		
		ResetCalc();
	}

    /// <summary>
    /// Clears the second operand and any message and puts "0" in the top row, making it the active
    /// row.
    /// </summary>
    private void ResetCalc() {

        firstRowLbl.text = "0";
        secondRowLbl.text = string.Empty;

        firstRowActive = true;

        activeString = "0";
    }

    private void AddCharToActiveLabel(string str, bool specialChar = false) {

        // Up to 14 characters per number; an operator is always added, as a result may already
        // be longer than a typed number and "=" cuts the row's last character.
        int maxFieldSize = 14;

        if (specialChar) {
            maxFieldSize = int.MaxValue;
        }

        if (activeString.Length < maxFieldSize) {

            if (firstRowActive) {

                firstRowLbl.text = firstRowLbl.text + str;
                activeString = firstRowLbl.text;

            } else {

                secondRowLbl.text = secondRowLbl.text + str;
                activeString = secondRowLbl.text;
            }
        }
    }

    /// <summary>
    /// Writes activeString back to the active row, for steps that replace the row's whole text
    /// instead of extending it.
    /// </summary>
    private void SetActiveLabel() {

        if (firstRowActive) {

            firstRowLbl.text = activeString;

        } else {

            secondRowLbl.text = activeString;
        }
    }

    public void CalcButtonPressed(string btnValue) {

        // A leading zero is never doubled: with activeString "0" the press is ignored, otherwise
        // "12" becomes "120".
        if (btnValue == "0") {

            if (activeString.Length > 0 && activeString != "0") {
                AddCharToActiveLabel(btnValue);
            }

        } else if (btnValue == "1" || btnValue == "2" || btnValue == "3" || btnValue == "4" || btnValue == "5" || btnValue == "6" || btnValue == "7" || btnValue == "8" || btnValue == "9") {

            // Replaces the placeholder "0" instead of appending, so "0" then "5" shows "5", not
            // "05".
            if (activeString == "0") {

                activeString = string.Empty;
                SetActiveLabel();
            }

            AddCharToActiveLabel(btnValue);

        } else if (btnValue == "clr") {

            ResetCalc();

        } else if (btnValue == ".") {

            // Only one decimal point per operand: with "1.5" a further "." is ignored.
            if (!activeString.Contains(".")) {
                AddCharToActiveLabel(".");
            }

        } else if (btnValue == "neg") {

            // Toggles the sign on the active operand: "12" becomes "-12", and pressing again gives
            // "12".
            if (activeString.StartsWith("-")) {
                activeString = activeString.Substring(1);
            } else {
                activeString = "-" + activeString;
            }

            SetActiveLabel();

        } else if (btnValue == "+" || btnValue == "-" || btnValue == "*" || btnValue == "/") {

            // Operators are taken only while the first operand is being typed, so an operator
            // pressed after the bottom row opened is ignored. For example, top row "12" and "+"
            // give "12+" above and "0" below.
            if (firstRowActive) {

                activeOperation = btnValue;

                AddCharToActiveLabel(btnValue, true);

                firstRowActive = false;
                activeString = "0";

                SetActiveLabel();
            }

        } else if (btnValue == "=" && !firstRowActive) {

            // Any second operand that reads as zero is caught, such as "0", "0." or "-0".
            double divisor;
            if (activeOperation == "/" && double.TryParse(activeString, out divisor) && divisor == 0) {

                // Resetting first makes the top row active, so the message sits in the bottom row
                // until the next operator overwrites it with "0".
                ResetCalc();
                secondRowLbl.text = Translate("Can not divide by 0");

            } else {

                double firstOperand = 0;
                double secondOperand = 0;

                // Drops the operator kept at the end of the top row, so "12+" parses as 12. With
                // "3" below and "+" stored, the result 15 is shown in the top row and the bottom
                // row empties.
                if (double.TryParse(firstRowLbl.text.Substring(0, (firstRowLbl.text.Length - 1)), out firstOperand)) {

                    if (double.TryParse(secondRowLbl.text, out secondOperand)) {

                        double result = 0;

                        if (activeOperation == "+") {

                            result = firstOperand + secondOperand;

                        } else if (activeOperation == "-") {

                            result = firstOperand - secondOperand;

                        } else if (activeOperation == "*") {

                            result = firstOperand * secondOperand;

                        } else if (activeOperation == "/") {

                            result = firstOperand / secondOperand;
                        }

                        // The result becomes the active top-row text, so a following operator
                        // chains onto it: "15" then "*" gives "15*".
                        activeString = result.ToString();
                        firstRowActive = true;
                        SetActiveLabel();
                        secondRowLbl.text = string.Empty;

                    } else {

                        // Either operand failing to parse resets the calculator and shows the
                        // translated error in the bottom row.
                        ResetCalc();
                        secondRowLbl.text = Translate("Error");
                    }

                } else {

                    ResetCalc();
                    secondRowLbl.text = Translate("Error");
                }
            }
        }
    }
    
    
    
    
}
