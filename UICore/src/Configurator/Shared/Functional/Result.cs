using System;

namespace Configurator.Shared.Functional
{
    /// <summary>
    /// Outcome of an operation: a success, or a failure carrying the reason as text.
    /// </summary>
    public class Result
    {
        protected Result(bool isSuccess, string error)
        {
            IsSuccess = isSuccess;
            Error = error;
        }

        public bool IsSuccess { get; }

        public bool IsFailure => !IsSuccess;

        public string Error { get; }

        public static Result Success()
        {
            return new Result(true, null);
        }

        public static Result Failure(string error)
        {
            return new Result(false, error);
        }

        public static Result<T> Success<T>(T value)
        {
            return new Result<T>(value, true, null);
        }

        public static Result<T> Failure<T>(string error)
        {
            return new Result<T>(default, false, error);
        }
    }

    /// <summary>
    /// Result that carries a value on success; reading Value of a failure throws.
    /// </summary>
    public class Result<T> : Result
    {
        private readonly T _value;

        protected internal Result(T value, bool isSuccess, string error) : base(isSuccess, error)
        {
            _value = value;
        }

        public T Value => IsSuccess ? _value : throw new InvalidOperationException($"No value on a failed result: {Error}");
    }
}
