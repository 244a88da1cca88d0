/*
 * Converts between Unity Color values and byte or hexadecimal forms. Create scales 0-255 channels
 * by 1/255, the string overload parses 3, 4, 6 or 8 hex digits, and ToHexString writes eight
 * uppercase digits that the string overload can read back.
 */
using UnityEngine;

namespace Belvovo {
	// HEX color helper
	//   HEX 16진수 표현,
	//   RGB Red:255   Green:255   Blue:255
	//          FF      FF     FF   
	//   EX: FE3464FF(rgba)
	public class HexColor {	
		const float cfByteReciprocal = 1.0f / 255.0f;
		
		public static Color Create(byte r = 255, byte g = 255, byte b = 255, byte a = 255) {
			return new Color(r * cfByteReciprocal, g * cfByteReciprocal, b * cfByteReciprocal, a * cfByteReciprocal);
		}
		
		// HEX 문자열로 Color 생성
		//   #3F8
		//   #FF3E6DF4
		public static Color Create(string str) {
			// remove hash tag.
			if (str.Length > 0 && str[0] == '#') str = str.Substring(1);
			
			int r = 255;
			int g = 255;
			int b = 255;
			int a = 255;
			
			// In the short forms each digit is doubled, so "#3F8" gives 0x33, 0xFF, 0x88, about
			// (0.2, 1, 0.533, 1). Any other length logs a warning and returns opaque white.
			switch (str.Length) {
			case 3:	// RGB
				r = ParseHex(str[0]) * 16 + ParseHex(str[0]);
				g = ParseHex(str[1]) * 16 + ParseHex(str[1]);
				b = ParseHex(str[2]) * 16 + ParseHex(str[2]);
				break;
			case 4:	// RGBA
				r = ParseHex(str[0]) * 16 + ParseHex(str[0]);
				g = ParseHex(str[1]) * 16 + ParseHex(str[1]);
				b = ParseHex(str[2]) * 16 + ParseHex(str[2]);
				a = ParseHex(str[3]) * 16 + ParseHex(str[3]);
				break;
			case 6:	// RGB
				r = ParseHex(str[0]) * 16 + ParseHex(str[1]);
				g = ParseHex(str[2]) * 16 + ParseHex(str[3]);
				b = ParseHex(str[4]) * 16 + ParseHex(str[5]);
				break;
			case 8:	// RGBA
				r = ParseHex(str[0]) * 16 + ParseHex(str[1]);
				g = ParseHex(str[2]) * 16 + ParseHex(str[3]);
				b = ParseHex(str[4]) * 16 + ParseHex(str[5]);
				a = ParseHex(str[6]) * 16 + ParseHex(str[7]);
				break;
			default:
				Debug.LogWarning("HexColor.Create - Invalid string given: " + str);
				break;
			}
			
			return new Color(r * cfByteReciprocal, g * cfByteReciprocal, b * cfByteReciprocal, a * cfByteReciprocal);
		}

		private static int ParseHex(char ch) {
			// ':', 'G' and 'g' are the characters just after '9', 'F' and 'f', so each test marks
			// the upper end of a range whose lower end is set by the test before it.
			if (ch < ':') return ch - '0';  // '0' ~ '9'
			if (ch < 'G')  return ch - 'A' + 10;  // 'A' ~ 'F'
			if (ch < 'g')  return ch - 'a' + 10;  // 'a' ~ 'f'
			
			return 0;
		}
	}

	public static class HexColorExtensions {
		public static string ToHexString(this Color color) {
			// The cast truncates, so a channel of 0.5 becomes 127.5, stored as 127 and written as
			// "7F".
			byte r = (byte)(color.r * 255.0f);
			byte g = (byte)(color.g * 255.0f);
			byte b = (byte)(color.b * 255.0f);
			byte a = (byte)(color.a * 255.0f);

			return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", r, g, b, a);
		}
	}
}
