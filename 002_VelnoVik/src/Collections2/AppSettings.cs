namespace Collections2
{
    // Açılır listelerde metniyle görünen anahtar/değer öğesi.
    public class AppSettings
    {
        public int Key;
        public string Value;

        public AppSettings(int key, string value)
        {
            Key = key;
            Value = value;
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
