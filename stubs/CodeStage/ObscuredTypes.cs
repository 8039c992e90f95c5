// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types (the plugin is not on this machine):
// plain value wrappers, no encryption. default(ObscuredInt) reads 0, default(ObscuredString) null.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        /// <summary>
        /// The number is kept as it is, with no fake copy to compare against. So no cheating
        /// detector learns of a changed value, unlike the real type, which reports such changes to
        /// a running ObscuredCheatingDetector.
        /// </summary>
        private int _value;

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt { _value = value };
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value._value;
        }

        public static ObscuredInt operator ++(ObscuredInt value)
        {
            return value._value + 1;
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }

    public struct ObscuredFloat
    {
        private float _value;

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat { _value = value };
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value._value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }

    public struct ObscuredBool
    {
        private bool _value;

        public static implicit operator ObscuredBool(bool value)
        {
            return new ObscuredBool { _value = value };
        }

        public static implicit operator bool(ObscuredBool value)
        {
            return value._value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }

    public struct ObscuredString
    {
        private string _value;

        public static implicit operator ObscuredString(string value)
        {
            return new ObscuredString { _value = value };
        }

        public static implicit operator string(ObscuredString value)
        {
            return value._value;
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
