using System;

namespace Configurator.Shared.Functional
{
    public static class ResultExtensions
    {
        /// <summary>
        /// A null value becomes a failure.
        /// </summary>
        public static Result<T> ToResult<T>(this T value, string error = "Value is missing")
        {
            return value == null ? Result.Failure<T>(error) : Result.Success(value);
        }

        /// <summary>
        /// Maps the value of a success; a failure is passed on without calling func.
        /// </summary>
        public static Result<TOut> OnSuccess<TIn, TOut>(this Result<TIn> result, Func<TIn, TOut> func)
        {
            return result.IsFailure ? Result.Failure<TOut>(result.Error) : Result.Success(func(result.Value));
        }
    }
}
