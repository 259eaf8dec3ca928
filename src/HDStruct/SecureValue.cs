namespace HDStruct
{
    /// <summary>
    /// Holds one of the player's protected values. The game reads and writes it through Value;
    /// nothing is encoded.
    /// </summary>
    public class SecureInt
    {
        public int Value;

        public SecureInt(int value = 0)
        {
            Value = value;
        }
    }

    public class SecureLong
    {
        public long Value;

        public SecureLong(long value = 0)
        {
            Value = value;
        }
    }
}
