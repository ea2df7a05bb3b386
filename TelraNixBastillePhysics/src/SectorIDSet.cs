/*
 * Holds up to four sector Ids in fixed fields and uses 0 to mark a free slot, which enough for a
 * body overlapping a grid corner.
 */
namespace TelraNix.Bastille.Physics
{
    using System;

    /// <summary>
    /// Holds the IDs of up to four sectors a body is in.
    /// </summary>
    public class SectorIDSet
    {
        private int A;
        private int B;
        private int C;
        private int D;

        /// <summary>
        /// Fills the first free slot, and a fifth Id throws. Duplicates are not checked, so adding
        /// the same Id twice uses two slots.
        /// </summary>
        public void Add(int id)
        {
            if (this.A == 0)
            {
                this.A = id;
            }
            else if (this.B == 0)
            {
                this.B = id;
            }
            else if (this.C == 0)
            {
                this.C = id;
            }
            else if (this.D == 0)
            {
                this.D = id;
            }
            else
            {
                throw new InvalidOperationException("Body in more than 4 sectors");
            }
        }

        public void Remove(int id)
        {
            // Every slot holding id is cleared, so duplicates all go.
            if (this.A == id) this.A = 0;
            if (this.B == id) this.B = 0;
            if (this.C == id) this.C = 0;
            if (this.D == id) this.D = 0;
        }

        public bool Contains(int id)
        {
            return this.A == id || this.B == id || this.C == id || this.D == id;
        }
    }
}
