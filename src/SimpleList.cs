using System;
using Microsoft.VisualBasic.CompilerServices;

namespace WindowsApplication1
{
    /// <summary>
    /// A list of weighted entries. Counter is the last index, -1 when empty; the arrays may be
    /// longer than Counter + 1, as they grow ahead of the entries.
    /// </summary>
    public class SimpleList
    {
        public int Counter = -1;
        public int[] Id = new int[0];
        public int[] Weight = new int[0];
        public int[] Data1 = new int[0];
        public int[] Data2 = new int[0];

        /// <summary>
        /// Gives the entry with this id the weight and data, or appends a new entry. Every caller
        /// passes data3 to data5 as 0, checkExistence as true and the last flag as false.
        /// </summary>
        public void Add(int tid, int tweight, int tdata1, int tdata2, int tdata3, int tdata4, int tdata5, bool checkExistence, bool flag)
        {
            int nr = FindNr(tid, -1, -1, -1, -1, -1);
            if (nr == -1)
                nr = Append(tid);
            Weight[nr] = tweight;
            Data1[nr] = tdata1;
            Data2[nr] = tdata2;
        }

        /// <summary>
        /// Adds the weight to the entry with this id, or appends a new entry with it. Every caller
        /// passes data3 to data5 as 0 and the flags as true, false, false.
        /// </summary>
        public void AddWeight(int tid, int tweight, int tdata1, int tdata2, int tdata3, int tdata4, int tdata5, bool checkExistence, bool flag, bool flag2)
        {
            int nr = FindNr(tid, -1, -1, -1, -1, -1);
            if (nr > -1)
                Weight[nr] += tweight;
            else
                Add(tid, tweight, tdata1, tdata2, 0, 0, 0, true, false);
        }

        /// <summary>The weight of the entry with this id, 0 when there is none. Every caller passes -1 for the other values.</summary>
        public int FindWeight(int tid, int tdata1, int tdata2, int tdata3, int tdata4, int tdata5)
        {
            int nr = FindNr(tid, -1, -1, -1, -1, -1);
            if (nr == -1)
                return 0;
            return Weight[nr];
        }

        /// <summary>The index of the entry with this id, -1 when there is none. Every caller passes -1 for the other values.</summary>
        public int FindNr(int tid, int tdata1, int tdata2, int tdata3, int tdata4, int tdata5)
        {
            for (int index = 0; index <= Counter; index++)
            {
                if (Id[index] == tid)
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// Picks a slot with a chance in proportion to its weight, drawn from a Random made from
        /// the seed, so the same seed gives the same slot. -1 when the weights add up to less than 1.
        /// </summary>
        public int GetRandomSlotbasedOnWeightWithSeed(object seed)
        {
            int total = 0;
            for (int index = 0; index <= Counter; index++)
                total += Weight[index];
            if (total < 1)
                return -1;
            int roll = new Random(Conversions.ToInteger(seed)).Next(0, total);
            for (int index = 0; index <= Counter; index++)
            {
                roll -= Weight[index];
                if (roll < 0)
                    return index;
            }
            return Counter;
        }

        private int Append(int tid)
        {
            Counter++;
            if (Counter >= Id.Length)
            {
                int size = Math.Max(4, Id.Length * 2);
                Array.Resize(ref Id, size);
                Array.Resize(ref Weight, size);
                Array.Resize(ref Data1, size);
                Array.Resize(ref Data2, size);
            }
            Id[Counter] = tid;
            return Counter;
        }
    }
}
