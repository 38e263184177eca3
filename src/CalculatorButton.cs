/*
 * Stores one calculator button's value string as a public field.
 */
using UnityEngine;

public class CalculatorButton : GeneralScript {
	
	public string btnValue;
}
