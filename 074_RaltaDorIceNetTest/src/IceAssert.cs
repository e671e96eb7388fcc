/*
 * Assertion helpers for IceNet exceptions. They check that code throws a given IceNetException
 * type with a specific ErrorCode, or run code inside a repository transaction and assert on the
 * outcome, returning the exception or result for further checks.
 */
using System;

using NUnit.Framework;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test;

public abstract class IceAssert
{

    public static T ThrowsWithCode<T>(TestDelegate code, int expectedCode) where T : IceNetException
    {
        // Assert.Throws requires exactly type T, not a subclass, and fails the test if nothing is
        // thrown.
        T result = Assert.Throws<T>(code);
        Assert.AreEqual(expectedCode, result.ErrorCode);
        return result;
    }

    public static T ThrowsWithCode<T>(TestDelegate code, int expectedCode, string message, params object[] args) where T : IceNetException
    {
        T result = Assert.Throws<T>(code, message, args);
        Assert.AreEqual(expectedCode, ((IceNetException)(object)result).ErrorCode, message, args);
        return result;
    }

    public static void TransactionDoesNotThrow(IRepository pRepository, Action code)
    {
        // The repository is cast to IDatabaseRepository to reach ExecuteTransaction. If the cast
        // fails, it throws inside the lambda and is reported as an assertion failure.
        Assert.DoesNotThrow(() => ((IDatabaseRepository)(object)pRepository).ExecuteTransaction(() => code.Invoke()));
    }

    public static T TransactionThrowsWithCode<T>(IRepository pRepository, TestDelegate code, int expectedCode) where T : IceNetException
    {
        T result = Assert.Throws<T>(() => ((IDatabaseRepository)(object)pRepository).ExecuteTransaction(delegate
        {
            code.Invoke();
        }));
        Assert.AreEqual(expectedCode, ((IceNetException)(object)result).ErrorCode);
        return result;
    }

    public static T TransactionDoesNotThrow<T>(IRepository pRepository, Func<T> code)
    {
        T result = default(T);
        Assert.DoesNotThrow(delegate
        {
            ((IDatabaseRepository)(object)pRepository).ExecuteTransaction(delegate
            {
                result = code.Invoke();
            });
        });
        return result;
    }
}
