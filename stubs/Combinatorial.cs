// Stand-in for the Combinatorial library (not served by any registry): an enumerator over the
// k-combinations of an item array, one Array per MoveNext(), in lexicographic index order.
using System;
using System.Collections;

namespace Combinatorial
{
    public class Combinations : IEnumerator
    {
        private readonly int[] _items;
        private readonly int _choose;
        private int[] _indexes;

        public Combinations(int[] items, int choose)
        {
            _items = items;
            _choose = choose;
        }

        public object Current { get; private set; }

        public bool MoveNext()
        {
            if (_choose < 1 || _choose > _items.Length)
                return false;
            if (_indexes == null)
            {
                _indexes = new int[_choose];
                for (int i = 0; i < _choose; i++)
                    _indexes[i] = i;
            }
            else
            {
                int i = _choose - 1;
                while (i >= 0 && _indexes[i] == _items.Length - _choose + i)
                    i--;
                if (i < 0)
                    return false;
                _indexes[i]++;
                for (int j = i + 1; j < _choose; j++)
                    _indexes[j] = _indexes[j - 1] + 1;
            }
            var current = new int[_choose];
            for (int i = 0; i < _choose; i++)
                current[i] = _items[_indexes[i]];
            Current = current;
            return true;
        }

        public void Reset()
        {
            _indexes = null;
            Current = null;
        }
    }
}
