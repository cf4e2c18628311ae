namespace evtarix.CommonTools
{
    /// <summary>
    /// Summary description for CommonHelper.
    /// </summary>
    public class CommonHelper
    {
        //Teste si une chaine peut etre convertie en bool
        public static bool IsBool(string input)
        {
            // Case-insensitive "true" or "false" only; other text fails.
            return bool.TryParse(input, out var value);
        }

        //Convertit une chaine en booleen
        public static bool StringToBool(string input)
        {
            bool valeur = false;
            // Input that does not parse yields false, so it cannot be told apart from a real
            // "false".
            bool.TryParse(input, out valeur);
            return valeur;
        }

        //Teste si une chaine peut etre convertie en entier
        public static bool IsNumeric(string input)
        {
            return int.TryParse(input, out var value);
        }

        //Convertit une chaine en numerique
        public static int StringToInt(string input)
        {
            int valeur = 0;
            // Null, overflowing or non-integer input yields 0.
            int.TryParse(input, out valeur);
            return valeur;
        }
    }
}
