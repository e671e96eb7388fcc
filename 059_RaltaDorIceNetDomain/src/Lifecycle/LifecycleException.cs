using System;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Domain.Lifecycle
{
    /// <summary>
    /// IceNetLifecycle実行時に発生した例外を通知するためのAPIです。
    /// </summary>
    public class LifecycleException :IceNetRuntimeException
    {
        /// <summary>
        /// コンストラクタです。エラーコードと値配列は指定しません。
        /// </summary>
        public LifecycleException() : this("Unexpected lifecycle error.")
        {
        }

        /// <summary>
        /// コンストラクタです。内部例外とエラーコードと値配列は指定しません。
        /// </summary>
        /// <param name="message">例外のメッセージ。</param>
        public LifecycleException(string message) : this(message, null)
        {
        }

        /// <summary>
        /// エラーコードと値配列は指定しないコンストラクタです。
        /// </summary>
        /// <param name="message">例外のメッセージ。</param>
        /// <param name="inner">原因となった例外。</param>
        public LifecycleException(string message, Exception inner) : this(message, inner, 7300)
        {
        }

        /// <summary>
        /// 内部例外は指定しないコンストラクタです。
        /// </summary>
        /// <param name="message">例外のメッセージ。</param>
        /// <param name="errorCode">例外のエラーコード。</param>
        /// <param name="aErrorValues">エラーコードにマッピングされた文字列に埋め込まれる値。</param>
        public LifecycleException(string message, int errorCode, params string[] aErrorValues)
            : this(message, null, errorCode, aErrorValues)
        { }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="message">例外のメッセージ。</param>
        /// <param name="inner">原因となった例外。</param>
        /// <param name="errorCode">例外のエラーコード。</param>
        /// <param name="aErrorValues">エラーコードにマッピングされた文字列に埋め込まれる値。</param>
        public LifecycleException (string message, Exception inner, int errorCode, params string[] aErrorValues)
        : base(message, inner, errorCode, aErrorValues)
       {}
		
    }
}
