namespace TestSystem
{
    /// <summary>
    /// An in-game test: Assert records failures, Pass marks it passed unless one failed; both are logged.
    /// </summary>
    public class TestBehavior : Behavior
    {
        protected int _numAsserts;

        public bool passed { get; protected set; }

        public bool failed { get; protected set; }

        protected void Assert(bool condition)
        {
            _numAsserts++;
            if (!condition)
            {
                failed = true;
                LogE.Error(this, "Assert", _numAsserts, "failed");
            }
        }

        protected void Pass()
        {
            passed = !failed;
            LogE.Log(this, passed ? "Passed" : "Failed", "after", _numAsserts, "asserts");
        }
    }
}
