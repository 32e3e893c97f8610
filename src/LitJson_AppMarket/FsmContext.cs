namespace LitJson_AppMarket
{
    /// <summary>
    /// Plain state record passed between the JSON reader's state steps (its lexer is LitJson's own, internal to the package).
    /// </summary>
    internal class FsmContext
    {
        public bool Return;
        public int NextState;
        public int StateStack;
    }
}
