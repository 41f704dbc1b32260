/*
 * Fixed 256-bit set of tag ids held in four 64-bit words, used to test quickly whether one node's
 * tags cover or overlap another's.
 */
using System;
using UiPath.Semantic.Activities.Shared.Patterns.Contracts;

namespace UiPath.Semantic.Activities.Shared.Patterns
{
    internal class TagFlags
    {
        private const int Buckets = 4;
        /// <summary>
        /// 4 buckets × 64 bits gives 256 distinct ids, which is also the size of the id pool
        /// TagIdService hands out.
        /// </summary>
        public static readonly int MaxElements = Buckets * BitsPerLong;

        /// <summary>
        /// log2(64) = 6, so pos &gt;&gt; 6 selects the word.
        /// </summary>
        private static readonly int s_shift = (int)Math.Log(BitsPerLong, 2);
        private const int BitsPerLong = 64;

        /// <summary>
        /// True when every bit set here is also set in other, meaning this set is a subset of
        /// other. When the id service reports the pool ran out, the flags are not relied on and the
        /// test passes.
        /// </summary>
        public bool IsIncluded(TagFlags other, ITagIdService tagIdService)
        {
            return !tagIdService.IsAvailable() ||
            ((other._flags[0] & _flags[0]) == _flags[0] &&
             (other._flags[1] & _flags[1]) == _flags[1] &&
             (other._flags[2] & _flags[2]) == _flags[2] &&
             (other._flags[3] & _flags[3]) == _flags[3]);
        }

        /// <summary>
        /// True when any bit is shared; a null other or an exhausted id service also counts as a
        /// match.
        /// </summary>
        public bool HasAny(TagFlags other, ITagIdService tagIdService)
        {
            if (other == null)
            {
                return true;
            }

            return !tagIdService.IsAvailable() ||
                   ((other._flags[0] & _flags[0]) != 0 ||
                    (other._flags[1] & _flags[1]) != 0 ||
                    (other._flags[2] & _flags[2]) != 0 ||
                    (other._flags[3] & _flags[3]) != 0);
        }

        public void SetBit(int pos)
        {
            // Example: pos 130 gives word 130 >> 6 = 2 and bit 130 & 63 = 2.
            _flags[pos >> s_shift] |= 1L << (pos & 0x3f);
        }

        public void Or(TagFlags other)
        {
            _flags[0] |= other._flags[0];
            _flags[1] |= other._flags[1];
            _flags[2] |= other._flags[2];
            _flags[3] |= other._flags[3];
        }

        private readonly long[] _flags = new long[Buckets];
    }
}
