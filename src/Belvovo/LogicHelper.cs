/*
 * Static helpers for game code. They copy Quaternion, Vector3 and Color values to and from float
 * arrays, set single components of a Transform's position, scale or rotation, set the color of a
 * UISprite, and format or filter strings, such as money amounts with thousands separators. The
 * array writers that take a destination skip the write when that array is null or too short, while
 * the readers index without checks. The Transform and color setters read a struct value, change
 * some fields and assign it back, because the property returns a copy.
 */
using System;
using UnityEngine;

namespace Belvovo
{
    public class LogicHelper
    {
        /// <summary>
        /// Copy Float array By user count.
        /// 유저가 원하는 Count 만큼 카피 
        /// </summary>
        public static float[] CopyToFloatArray(float[] fArray, int size)
        {
            // A size of zero gives null rather than an empty array.
            if (fArray == null || size == 0) return null;

            float[] newFloatArray = new float[size];
            for (int i = 0; i < size; i++)
            {
                newFloatArray[i] = fArray[i];
            }

            return newFloatArray;
        }

        public static void CopyToFloatArray(float[] sArray, float[] dArray, int size)
        {
            if (sArray == null || dArray == null || size == 0) return;

            // If either array is shorter than size, the call does nothing and gives the caller no
            // signal.
            if (sArray.Length < size || dArray.Length < size) return;

            for (int i = 0; i < size; i++)
            {
                dArray[i] = sArray[i];
            }
        }

        public static float[] ConvertToFloatArray(Quaternion q)
        {
            float[] value = new float[4];

            // The order x, y, z, w is the order ConvertToQuaternion reads back.
            value[0] = q.x;
            value[1] = q.y;
            value[2] = q.z;
            value[3] = q.w;

            return value;
        }

        public static void ConvertToFloatArray(Quaternion q, float[] fArray)
        {
            if (fArray == null) return;
            if (fArray.Length < 4) return;

            fArray[0] = q.x;
            fArray[1] = q.y;
            fArray[2] = q.z;
            fArray[3] = q.w;
        }

        public static float[] ConvertToFloatArray(Vector3 v3)
        {
            float[] value = new float[3];

            value[0] = v3.x;
            value[1] = v3.y;
            value[2] = v3.z;

            return value;
        }

        public static void ConvertToFloatArray(Vector3 v3, float[] fArray)
        {
            if (fArray == null) return;
            if (fArray.Length < 3) return;

            fArray[0] = v3.x;
            fArray[1] = v3.y;
            fArray[2] = v3.z;
        }

        /// <summary>
        ///  유니티 컬러값을 float에 복사해 넣습니다.
        /// </summary>
        public static float[] ConvertToFloatArray(Color col)
        {
            float[] value = new float[4];

            value[0] = col.r;
            value[1] = col.g;
            value[2] = col.b;
            value[3] = col.a;

            return value;
        }

        /// <summary>
        /// 주어진 float[]의 사이즈는 무조건 4 이상 이여야만 합니다.
        /// </summary>
        public static void ConvertToFloatArray(Color col, float[] fArray)
        {
            if (fArray == null) return;
            if (fArray.Length < 4) return;

            fArray[0] = col.r;
            fArray[1] = col.g;
            fArray[2] = col.b;
            fArray[3] = col.a;
        }

        public static Quaternion ConvertToQuaternion(float[] fArray)
        {
            // No length check: fArray needs at least four elements, laid out as
            // ConvertToFloatArray(Quaternion) writes them.
            return new Quaternion(fArray[0], fArray[1], fArray[2], fArray[3]);
        }

        public static void ResetQuaternion(Transform tm)
        {
            Quaternion quat = tm.localRotation;
            quat.x = 0.0f;
            quat.y = 0.0f;
            quat.z = 0.0f;
            // (0, 0, 0, 1) is the identity rotation, so this clears any local rotation.
            quat.w = 1.0f;
            tm.localRotation = quat;
        }

        public static Vector3 ConvertToVector3(float[] fArray)
        {
            // Needs at least three elements, in the order ConvertToFloatArray(Vector3) writes
            // them.
            return new Vector3(fArray[0], fArray[1], fArray[2]);
        }

        public static Color ConvertToColor(float[] fArray)
        {
            // Needs at least four elements, in r, g, b, a order.
            return new Color(fArray[0], fArray[1], fArray[2], fArray[3]);
        }

        public static void CopyLocalPosition(Transform source, float[] dest)
        {
            // dest needs at least three elements.
            dest[0] = source.localPosition.x;
            dest[1] = source.localPosition.y;
            dest[2] = source.localPosition.z;
        }

        /// <summary>
        ///  Transform의 로컬위치를 지정합니다.
        /// </summary>
        public static void SetXYZtoLocalPosition(Transform tm, float x, float y, float z)
        {
            // localPosition returns a copy, so changing pos has no effect until it is assigned
            // back.
            Vector3 pos = tm.localPosition;
            pos.x = x;
            pos.y = y;
            pos.z = z;
            tm.localPosition = pos;
        }

        /// <summary>
        ///  Transform의 로컬위치 XY를 지정합니다.
        /// </summary>
        public static void SetXYtoLocalPosition(Transform tm, float x, float y)
        {
            Vector3 pos = tm.localPosition;
            pos.x = x;
            pos.y = y;
            tm.localPosition = pos;
        }

        /// <summary>
        ///  Transform의 월드위치 XY를 지정합니다.
        /// </summary>
        public static void SetXYtoWorldPosition(Transform tm, float x, float y)
        {
            // Works in world space through position, unlike the local setters around it.
            Vector3 pos = tm.position;
            pos.x = x;
            pos.y = y;
            tm.position = pos;
        }

        /// <summary>
        /// Transform의 로컬위치 XY에 더합니다.
        /// </summary>
        public static void SetXYtoLocalPositionInc(Transform tm, float x, float y)
        {
            Vector3 pos = tm.localPosition;
            // Adds x and y to the current values instead of replacing them.
            pos.x += x;
            pos.y += y;
            tm.localPosition = pos;
        }
        ///<summary>
        ///  Transform의 로컬위치 X를 지정합니다.
        ///  </summary>
        public static void SetXtoLocalPosition(Transform tm, float x)
        {
            Vector3 pos = tm.localPosition;
            pos.x = x;
            tm.localPosition = pos;
        }

        ///<summary>
        ///  Transform의 로컬위치 Y를 지정합니다.
        ///  </summary>
        public static void SetYtoLocalPosition(Transform tm, float y)
        {
            Vector3 pos = tm.localPosition;
            pos.y = y;
            tm.localPosition = pos;
        }

        ///<summary>
        ///  Transform의 로컬위치 Z를 지정합니다.
        ///  </summary>
        public static void SetZtoLocalPosition(Transform tm, float z)
        {
            Vector3 pos = tm.localPosition;
            pos.z = z;
            tm.localPosition = pos;
        }

        public static void SetXLocalScale(Transform tm, float x)
        {
            Vector3 scale = tm.localScale;
            scale.x = x;
            tm.localScale = scale;
        }

        public static void SetXYLocalScale(Transform tm, float x, float y)
        {
            Vector3 scale = tm.localScale;
            scale.x = x;
            scale.y = y;
            tm.localScale = scale;
        }
        public static void SetXYLocalScaleInc(Transform tm, float x, float y)
        {
            Vector3 scale = tm.localScale;
            // Adds to the current scale instead of replacing it.
            scale.x += x;
            scale.y += y;
            tm.localScale = scale;
        }

        /// <summary>
        ///  Transform의 로컬 스케일위치를 지정합니다.
        /// </summary>
        public static void SetXYZLocalScale(Transform tm, float x, float y, float z)
        {
            Vector3 scale = tm.localScale;
            scale.x = x;
            scale.y = y;
            scale.z = z;
            tm.localScale = scale;
        }


        ///<summary>
        ///  Transform의 로컬 회전각 Z를 지정합니다.
        ///  </summary>
        public static void SetZLocalEulerAngle(Transform tm, float z)
        {
            // The other two angles are read back from localEulerAngles, which Unity derives from
            // the current rotation.
            Vector3 r = tm.localEulerAngles;
            r.z = z;
            tm.localEulerAngles = r;
        }

        public static int GetLengthBytesInNull(string str)
        {
            // Null 포함 과 유니코드가 1바이트가 아닌점을 추가함.
            return (str.Length + 1) * 2;
        }

        #region IBoard Extensions - Safty Color Setting

        public static void SetColor(UISprite us, float r, float g, float b)
        {
            // Only r, g and b change; the sprite's current alpha is kept.
            Color c = us.color;
            c.r = r;
            c.g = g;
            c.b = b;
            us.color = c;
        }

        public static void SetColor(UISprite us, float r, float g, float b, float a)
        {
            Color c = us.color;
            c.r = r;
            c.g = g;
            c.b = b;
            c.a = a;
            us.color = c;
        }

        #endregion

        ///<summary>
        /// 숫자를 "1000" 이면 "1,000" 으로 표기 
        ///  </summary> 
        public static string GetMoneyString(int money)
        {
            // Digits are appended least significant first, with a comma after every third digit
            // when more digits remain, and the string is reversed at the end. Example: 1234567
            // builds "765,432,1", which is reversed to "1,234,567".
            string str = string.Empty;
            int count = 0;
            if (money == 0)
                str = "0";
            while (money > 0)
            {
                int temp = money % 10;
                str += temp.ToString();

                money = money / 10;

                if (money > 0)
                {
                    ++count;
                    if (count == 3)
                    {
                        str += ",";
                        count = 0;
                    }
                }
            }

            // A single character needs no reversal.
            if (str.Length > 1)
            {
                string endStr = string.Empty;
                count = str.Length - 1;
                for (int i = 0; i < str.Length; ++i)
                {
                    endStr += str[count - i];
                }
                return endStr;
            }
            else
                return str;
	}

	
        public static string GetMoneyString(long money)
        {
            string str = string.Empty;
            int count = 0;
            if (money == 0)
                str = "0";
            while (money > 0)
            {
                // Same steps as the int overload; money % 10 is between 0 and 9 here, so the cast
                // keeps the digit.
                int temp = (int)( money % 10);
                str += temp.ToString();

                money = money / 10;

                if (money > 0)
                {
                    ++count;
                    if (count == 3)
                    {
                        str += ",";
                        count = 0;
                    }
                }
            }

            if (str.Length > 1)
            {
                string endStr = string.Empty;
                count = str.Length - 1;
                for (int i = 0; i < str.Length; ++i)
                {
                    endStr += str[count - i];
                }
                return endStr;
            }
            else
                return str;
        }


        public static string GetNumberOnly(string s)
        {
            string str = string.Empty;

            for (int i = 0; i < s.Length; ++i)
            {
                // char.IsNumber also accepts Unicode numeric characters outside 0-9. Example:
                // "a1b2" gives "12".
                if (char.IsNumber(s[i]))
                {
                    str += s[i];
                }
            }

            return str;
        }

        ///<summary>
        ///  실시간몬스터810225(전자레지날 왕풍뎅이) <- 이런 몬스터 이름에서 숫자만 810225을 가져옵니다.
        /// </summary> 
        public static int GetTrimNumberOnly(string str)
        {
            // Finds the first and last digit, then gathers the digits between them and skips other
            // characters. With no digit at all the result is 0. Example: "ab12c3d" gives indices 2
            // and 5 and the number 123.
            int minIndex = -1;
            int maxIndex = -1;

            for (int i = 0; i < str.Length; ++i)
            {
                if (char.IsNumber(str[i]))
                {
                    minIndex = i;
                    break;
                }
            }

            for (int i = str.Length - 1; i >= 0; --i)
            {
                if (char.IsNumber(str[i]))
                {
                    maxIndex = i;
                    break;
                }
            }

            if (minIndex == -1 || maxIndex == -1)
            {
                return 0;
            }

            string strNum = string.Empty;

            for (int i = minIndex; i <= maxIndex; ++i)
            {
                if (char.IsNumber(str[i]))
                {
                    strNum += str[i];
                }
            }

            // Int32.Parse throws when the gathered digits exceed the int range.
            return System.Int32.Parse(strNum);
        }

        public static string GetStringLimit(string str, int iLimit)
        {
            // A string no longer than iLimit comes back unchanged; a longer one keeps its first
            // iLimit characters, so "abcdef" with 3 gives "abc".
            if (str.Length <= iLimit)
            {
                return str;
            }
            else
            {
                string newStr = string.Empty;
                for (int i = 0; i < iLimit; ++i)
                {
                    newStr += str[i];
                }
                return newStr;
            }
        }

        public static string ConvertStringLineFeed(string src)
        {
            string dest = string.Empty;
            for (int i = 0; i < src.Length; ++i)
            {
                // Turns the two-character sequence of backslash and 'n' into a newline, and ++i
                // then skips the 'n'. A backslash before any other character, or at the end, is
                // copied as it is. Example: a, \, n, b becomes a, newline, b.
                if (src[i] == '\\')
                {
                    if (i + 1 < src.Length)
                    {
                        if (src[i + 1] == 'n')
                        {
                            dest += '\n';
                            ++i;
                        }
                        else
                            dest += src[i];
                    }
                    else
                        dest += src[i];
                }
                else
                    dest += src[i];
            }

            return dest;
        }
    }
}
