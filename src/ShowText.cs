/*
 * Draws a number with digit sprites, one slot per digit from the left, and blanks any leftover
 * slots.
 */
using UnityEngine;

public class ShowText : MonoBehaviour {
	public static void SetScore(int _value,GameObject[] _go_numbers, Sprite[] _numbers)
	{
		char[] ar_value = _value.ToString().ToCharArray ();
		// When there are too many digits, only the leading ones are kept: 12345 in three slots
		// shows 123.
		if(ar_value.Length > _go_numbers.Length)
		{
			ar_value = _value.ToString().Substring(0,_go_numbers.Length).ToCharArray ();
		}
		for (int i = 0; i < ar_value.Length; i++) {
			int number = int.Parse(ar_value [i].ToString ());
			_go_numbers[i].GetComponent<SpriteRenderer>().sprite = _numbers[number];
		}
		for (int i = ar_value.Length; i < _go_numbers.Length; i++) {
			_go_numbers[i].GetComponent<SpriteRenderer>().sprite = null;
		}
	}
}
