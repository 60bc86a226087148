namespace DorteVik
{
    public static class ExtensionMethods
    {
        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            var result = new T[length];
            System.Array.Copy(data, index, result, 0, length);
            return result;
        }
    }
}
