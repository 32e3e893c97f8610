/*
 * Plain mutable record of writer state fields, with no methods.
 */
namespace LitJson_AppMarket
{
    internal class WriterContext
    {
        public int Count;
        public bool InArray;
        public bool InObject;
        public bool ExpectingValue;
        public int  Padding;
    }
}
