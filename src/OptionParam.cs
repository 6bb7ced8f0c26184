/*
 * Holds global screen and quality settings as static integers.
 */
using UnityEngine;

public class OptionParam {
	public static int m_screen = 1;
	public static int m_quality = 2;
}
