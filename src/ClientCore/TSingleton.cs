/*
 * Lazily creates one shared instance of T on the first read of Singleton, with double-checked
 * locking so that concurrent first reads build it only once. T must declare a non-public
 * parameterless constructor.
 */
using System;
using System.Reflection;

namespace ClientCore
{
    public class TSingleton<T>
    {
        public static readonly Type[] EmptyTypes;
        private static T s_Instance;
        private static object SyncRoot;

        static TSingleton()
        {
            SyncRoot = new object();
            EmptyTypes = new Type[0];
        }

        public static T Singleton
        {
            get
            {
                // The unlocked check keeps later reads lock-free. The second check inside the lock
                // stops a thread that waited from building another instance.
                if (s_Instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (s_Instance == null)
                        {
                            // Public constructors are not matched, so a type with only a public
                            // one throws below.
                            ConstructorInfo constructor = typeof(T).GetConstructor(
                                                                        BindingFlags.NonPublic | BindingFlags.Instance, null,
                                                                        EmptyTypes, null);
                            if (constructor == null)
                            {
                                throw new InvalidOperationException("class must contain a private constructor");
                            }

                            s_Instance = (T) constructor.Invoke(null);
                        }
                    }
                }

                return s_Instance;
            }
        }
    }
}
