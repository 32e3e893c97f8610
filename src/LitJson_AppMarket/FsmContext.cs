namespace LitJson_AppMarket
{
    /// <summary>
    /// Plain state record passed between the JSON reader's state steps, together with its lexer.
    /// </summary>
    internal class FsmContext
    {
        public bool Return;
        public int NextState;
        public Lexer L;
        public int StateStack;
    }
}
