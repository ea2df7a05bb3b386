/*
 * Divides the playfield into a grid of square sectors, each 8192 subpixels on a side, that index
 * which bodies lie in which region. BuildScreenSectors creates the grid and links each sector to
 * its surrounding sectors and itself. AddBody and RemoveBody keep a sector's lists in step with
 * the body's SectorIDs, which records membership by sector Id.
 */
namespace TelraNix.Bastille.Physics
{
    using System.Collections.Generic;
    using System.Linq;

    internal class ScreenSector
    {
        public const int CollisionSectorSizeSubPx = 8192;

        /// <summary>
        /// Returns the grid indexed [y][x] and appends each sector to outputList in row order.
        /// Neighbours are sought among every entry of outputList by comparing all pairs. An edge
        /// sector gets fewer neighbours: the corner (0,0) gets (1,0), (0,1), (1,1) and itself.
        /// </summary>
        public static ScreenSector[][] BuildScreenSectors(int gridXMax, int gridYMax, List<ScreenSector> outputList)
        {
            var result = new ScreenSector[gridYMax][];
            for (int y = 0; y < gridYMax; y++)
            {
                result[y] = new ScreenSector[gridXMax];
                for (int x = 0; x < gridXMax; x++)
                {
                    var sector = new ScreenSector(x, y);
                    result[y][x] = sector;
                    outputList.Add(sector);
                }
            }

            foreach (var myself in outputList)
            {
                int sectorX = myself.GridX;
                int sectorY = myself.GridY;
                foreach (var neighbour in outputList)
                {
                    if (myself != neighbour
                        && neighbour.GridX >= sectorX - 1 && neighbour.GridX <= sectorX + 1
                        && neighbour.GridY >= sectorY - 1 && neighbour.GridY <= sectorY + 1)
                    {
                        myself.AdjacentSectors.Add(neighbour);
                    }
                }

                // A sector always counts as its own neighbour
                myself.AdjacentSectors.Add(myself);
            }

            return result;
        }

        public readonly int Id;

        public List<Body> AllBodies = new List<Body>();
        public List<KinematicBody> ClippingKinematics = new List<KinematicBody>();
        public List<Body> CollidableBodies = new List<Body>();
        public List<ScreenSector> AdjacentSectors = new List<ScreenSector>();

        readonly int GridX;
        readonly int GridY;
        readonly int XMin;
        readonly int YMin;
        readonly int XMax;
        readonly int YMax;

        /// <summary>
        /// Ids start at 1 and keep rising across every grid built in the process, which keeps 0
        /// free as SectorIDSet's empty-slot marker.
        /// </summary>
        static int _NextSectorId = 1;

        ScreenSector(int gridX, int gridY)
        {
            this.Id = _NextSectorId++;
            this.GridX = gridX;
            this.GridY = gridY;
            // For example, grid (2,1) gives XMin 16384, XMax 24576, YMin 8192 and YMax 16384.
            this.XMin = this.GridX * CollisionSectorSizeSubPx;
            this.YMin = this.GridY * CollisionSectorSizeSubPx;
            this.XMax = this.XMin + CollisionSectorSizeSubPx;
            this.YMax = this.YMin + CollisionSectorSizeSubPx;
        }

        public void AddBody(Body body)
        {
            body.SectorIDs.Add(this.Id);
            this.AllBodies.Add(body);
            var asKinematic = body as KinematicBody;
            // Kinematics flagged AlwaysIgnoreClipping are left out of the clip candidates, but
            // every body still goes into CollidableBodies.
            if (asKinematic != null && !asKinematic.AlwaysIgnoreClipping)
            {
                this.ClippingKinematics.Add(asKinematic);
            }

            this.CollidableBodies.Add(body);
        }

        public void RemoveBody(Body body)
        {
            // A body not recorded in this sector is ignored, so a second removal does nothing.
            if( !body.SectorIDs.Contains(this.Id) ) return;
            body.SectorIDs.Remove(this.Id);
            this.AllBodies.Remove(body);
            if (this.ClippingKinematics.Contains(body))
            {
                this.ClippingKinematics.Remove(body as KinematicBody);
            }
            if (this.CollidableBodies.Contains(body))
            {
                this.CollidableBodies.Remove(body);
            }
        }

        public void ClearBodies()
        {
            foreach (var body in this.AllBodies) body.SectorIDs.Remove(this.Id);
            this.AllBodies.Clear();
            this.ClippingKinematics.Clear();
            this.CollidableBodies.Clear();
        }

        public bool ContainsBody(Body body)
        {
            return body.SectorIDs.Contains(this.Id);
        }

        public override string ToString()
        {
            return "Sector " + this.Id + " [" + (this.XMin / Body.PalmSizeSubPx)
                + ", "+ (this.YMin / Body.PalmSizeSubPx) + "], body count: " + this.AllBodies.Count;
        }
    }
}
