/*
 * Wraps one DOTween sequence that is replaced by each KillAndReset. The chained methods add to the
 * current sequence, and Promise resolves when it completes.
 */
using DG.Tweening;
using RSG;

namespace InBetween
{
    /// <summary>
    /// A restartable DOTween sequence: KillAndReset stops the running one and starts an empty one
    /// that the chained calls fill.
    /// </summary>
    public class Between
    {
        protected Sequence _sequence;

        public Between(bool recyclable = false)
        {
        }

        /// <summary>
        /// This must run before any Append, Join, SetLoops or Promise, since the sequence is null
        /// until then. forwards is passed to Kill, which completes the old sequence first when it
        /// is true.
        /// </summary>
        public Between KillAndReset(bool forwards = false)
        {
            if (_sequence != null)
            {
                _sequence.Kill(forwards);
            }
            _sequence = DOTween.Sequence();
            return this;
        }

        public Between Append(Tween tween)
        {
            _sequence.Append(tween);
            return this;
        }

        public Between AppendInterval(float interval)
        {
            _sequence.AppendInterval(interval);
            return this;
        }

        public Between Join(Tween tween)
        {
            _sequence.Join(tween);
            return this;
        }

        public Between SetLoops(int loops, LoopType loopType)
        {
            _sequence.SetLoops(loops, loopType);
            return this;
        }

        /// <summary>
        /// The promise resolves through OnComplete. With infinite loops (-1) the sequence never
        /// completes, so the promise never resolves.
        /// </summary>
        public IPromise Promise()
        {
            var promise = new RSG.Promise();
            _sequence.OnComplete(promise.Resolve);
            return promise;
        }
    }
}
