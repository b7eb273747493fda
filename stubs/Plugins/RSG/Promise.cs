// Stands in for the RSG C# promise library (RSG.Promise): a small working replacement written from its callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    /// <summary>
    /// A promise of completion with no value.
    /// </summary>
    public interface IPromise
    {
        IPromise Then(Action onResolved);
        IPromise Then(Func<IPromise> onResolved);
        IPromise Catch(Action<Exception> onRejected);
    }

    /// <summary>
    /// A promise of a value.
    /// </summary>
    public interface IPromise<T>
    {
        IPromise Then(Action<T> onResolved);
    }

    /// <summary>
    /// Settles once, resolved or rejected. Callbacks run when it settles (at once if it already has);
    /// a throw inside a callback rejects the promise it returned, and rejections pass down to Catch.
    /// </summary>
    public class Promise : IPromise
    {
        protected bool _settled;
        protected Exception _error;
        protected List<Action> _callbacks = new List<Action>();

        public Promise()
        {
        }

        public static IPromise Resolved()
        {
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public static IPromise All(params IPromise[] promises)
        {
            return All((IEnumerable<IPromise>)promises);
        }

        public static IPromise All(IEnumerable<IPromise> promises)
        {
            var list = promises.ToList();
            var result = new Promise();
            int remaining = list.Count;
            if (remaining == 0)
            {
                result.Resolve();
            }
            foreach (var promise in list)
            {
                promise.Then(() =>
                {
                    remaining--;
                    if (remaining == 0)
                    {
                        result.Resolve();
                    }
                }).Catch(result.Reject);
            }
            return result;
        }

        public void Resolve()
        {
            Settle(null);
        }

        public void Reject(Exception ex)
        {
            Settle(ex);
        }

        public IPromise Then(Action onResolved)
        {
            return Chain(() => { onResolved(); return null; }, null);
        }

        public IPromise Then(Func<IPromise> onResolved)
        {
            return Chain(onResolved, null);
        }

        public IPromise Catch(Action<Exception> onRejected)
        {
            return Chain(() => null, onRejected);
        }

        /// <summary>
        /// A second Resolve or Reject is silently ignored here, while RSG's Promise throws when it
        /// is settled twice.
        /// </summary>
        protected void Settle(Exception error)
        {
            if (_settled)
            {
                return;
            }
            _settled = true;
            _error = error;
            var callbacks = _callbacks;
            _callbacks = new List<Action>();
            foreach (var callback in callbacks)
            {
                callback();
            }
        }

        // The returned promise follows the callback: the promise it returns, or its throw.
        protected IPromise Chain(Func<IPromise> onResolved, Action<Exception> onRejected)
        {
            var result = new Promise();
            Action callback = () =>
            {
                IPromise next = null;
                try
                {
                    if (_error == null)
                    {
                        next = onResolved();
                    }
                    else if (onRejected == null)
                    {
                        result.Reject(_error);
                        return;
                    }
                    else
                    {
                        onRejected(_error);
                    }
                }
                catch (Exception ex)
                {
                    result.Reject(ex);
                    return;
                }
                if (next == null)
                {
                    result.Resolve();
                }
                else
                {
                    next.Then(result.Resolve).Catch(result.Reject);
                }
            };
            if (_settled)
            {
                callback();
            }
            else
            {
                _callbacks.Add(callback);
            }
            return result;
        }
    }

    /// <summary>
    /// A promise of a value: a Promise that settles with the value kept beside it.
    /// </summary>
    public class Promise<T> : IPromise<T>
    {
        protected Promise _settled = new Promise();
        protected T _value;

        public Promise()
        {
        }

        public Promise(Action<Action<T>, Action<Exception>> resolver)
        {
            try
            {
                resolver(Resolve, Reject);
            }
            catch (Exception ex)
            {
                Reject(ex);
            }
        }

        public static IPromise<T> Resolved(T value)
        {
            var promise = new Promise<T>();
            promise.Resolve(value);
            return promise;
        }

        /// <summary>
        /// Resolving an already settled promise still overwrites _value here, so later Then
        /// callbacks receive the new value, where RSG's Promise&lt;T&gt; throws instead.
        /// </summary>
        public void Resolve(T value)
        {
            _value = value;
            _settled.Resolve();
        }

        public void Reject(Exception ex)
        {
            _settled.Reject(ex);
        }

        public IPromise Then(Action<T> onResolved)
        {
            return _settled.Then(() => onResolved(_value));
        }
    }
}
