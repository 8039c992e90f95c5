using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LogUtil;
using UnityEngine;

namespace ClientCore
{
    static public class ToolsFunctions
    {
        public static ulong CalculateHash(string read)
        {
            ulong hashedValue = 3074457345618258791ul;
            for (int i = 0; i < read.Length; i++)
            {
                hashedValue += read[i];
                hashedValue *= 3074457345618258799ul;
            }
            return hashedValue;
        }

        public static Camera GetCurrentCamera()
        {
            return Camera.main == null ? UICameraEffect.Singleton.hlCamera : Camera.main;
        }

        public static ulong GetGuidUI64()
        {
            return CalculateHash(Guid.NewGuid().ToString());
        }

        public static int GetIntSomeBit(int src, int bit)
        {
            return src >> bit & 1;
        }

        public static string GetIPv6(string mHost, string mPort)
        {
            return StringUtils.LinkText(mHost, "&&ipv4");
        }

        public static long GetLongSomeBit(long src, int bit)
        {
            return (src >> bit & 1L);
        }

        public static int[] GetNoRepeatRandom(int start, int end, int n)
        {
            if (n <= 0 || start > end)
                return null;

            int range = end - start + 1;
            if (n > range)
                return null;

            int[] candidates = new int[range];
            for (int i = start; i < start + range; ++ i)
            {
                candidates[i - start] = i;
            }

            int[] outArray = new int[n];
            int index = 0;

            for (int i = 0; i < outArray.Length; ++i)
            {
                index = GlobalConfig.Srand.Next()%range--;
                outArray[i] = candidates[index];

                candidates[index] = candidates[range];
            }

            return outArray;
        }

        public static string GetPlatformDefines()
        {
#if ANDROID
            return "Android";
#elif WK_IPHONE
            return "Iphone";
#else
            return "Windows";
#endif
        }

        public static int GetRandom(int min, int max)
        {
            return GlobalConfig.Srand.Next(min, max);
        }

        public static float GetRandom(float min, float max)
        {
            return (float) (GlobalConfig.Srand.NextDouble()*(max - min)) + min;
        }

        public static string GetStringMd5(string stringMessage)
        {
            byte[] bytes = new System.Text.ASCIIEncoding().GetBytes(stringMessage);

            System.Security.Cryptography.MD5 md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider();

            return BitConverter.ToString(md5Hasher.ComputeHash(bytes)).Replace("-", string.Empty).ToLower();
        }

        public static bool IsEmailValid(string strEmail)
        {
            string strPattern = @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
            return Regex.IsMatch(strEmail, strPattern);
        }

        //比较两个Double是否相等，等于返回true，不等于返回false
        public static bool IsEquals(double sdouble, double ddouble)
        {
            var differ = sdouble - ddouble;

            if (differ <= double.Epsilon && differ >= -double.Epsilon)
                return true;
            else
                return false;
        }

        public static bool IsEquals(float sfloat, float dfloat)
        {
            var differ = sfloat - dfloat;

            if (differ <= float.Epsilon && differ >= -float.Epsilon)
                return true;
            else
                return false;
        }

        public static string ListToString<T>(List<T> l)
        {
            if (null == l)
                return string.Empty;

            string s = string.Empty;
            for (int i = 0, imax = l.Count; i < imax; ++i)
            {
                s = StringUtils.LinkText(s, l[i].ToString(), "\r\n");
            }
            return s;
        }

        public static void Log(object o)
        {
        }

        public static void LogError(object o)
        {
            string msg = StringUtils.LinkText("E/[ClientLog]:", DateTime.Now.ToString(), ":", o);
            LogManager.Singleton.LogError(msg);
        }

        public static void LogException(Exception e)
        {
            string msg = StringUtils.LinkText("FAULT_[ClientLog]:", DateTime.Now.ToString(), ":", e);
            LogManager.Singleton.LogException(msg);
        }

        public static void LogRecord(object o)
        {
            LogManager.Singleton.LogRecord(o.ToString());
        }

        public static void LogWarning(object o)
        {
            string msg = StringUtils.LinkText("W/[ClientLog]:", DateTime.Now.ToString(), ":", o);
            LogManager.Singleton.LogWarning(msg);
        }

        public static object[] MergerArray(object[] first, object[] second)
        {
            if (null == first)
                return second;
            if (null == second)
                return first;

            object[] arrResult = new object[first.Length + second.Length];

            first.CopyTo(arrResult, 0);
            second.CopyTo(arrResult, first.Length);

            return arrResult;
        }

        public static void SetLayer(GameObject go, int layer, bool includeChild = true)
        {
            go.layer = layer;

            if (includeChild)
            {
                Transform t = go.transform;
                for (int i = 0, imax = t.childCount; i < imax; ++i)
                {
                    SetLayer(t.GetChild(i).gameObject, layer);
                }
            }
        }

        public static T Translate<T>(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                Log("key is null or empty!");
                return default(T);
            }

            char[] chars = key.ToCharArray();
            
            if ( chars[0] >= '0' && chars[0] <= '9' )
            {
                return (T)Enum.ToObject(typeof(T),StringUtils.StringToInt(key));
            }
            if(Enum.IsDefined(typeof(T),key))
            {
                return (T) Enum.Parse(typeof (T), key, true);
            }
            return default(T);
        }
    }
}
