namespace AlreTraCommon
{
    /// <summary>
    /// Outcome of a call: success, or failure with a message for the user.
    /// </summary>
    public class Result
    {
        public Result(bool isSuccessed)
        {
            IsSuccessed = isSuccessed;
        }

        public Result(bool isSuccessed, string errorMessage)
        {
            IsSuccessed = isSuccessed;
            ErrorMessage = errorMessage;
        }

        public bool IsSuccessed { get; private set; }
        public string ErrorMessage { get; private set; }
    }

    /// <summary>
    /// Outcome of a call that yields a value on success.
    /// </summary>
    public class Result<T> : Result
    {
        public Result(bool isSuccessed, string errorMessage) : base(isSuccessed, errorMessage)
        {
        }

        public Result(bool isSuccessed, T value) : base(isSuccessed)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
