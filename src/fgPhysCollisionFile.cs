/*
 * Holds two rectangle lists: Rectangles, turned into physics bodies by InstanciateColls, and
 * RectangleZones, only looked up by name. The index FindCollIdByName returns also indexes the list
 * InstanciateColls builds, since both follow the order of Rectangles.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace velralix
{
    public class fgPhysCollisionFile
    {
        public List<fgPhysCollisionRectangle> Rectangles;
        public List<fgPhysCollisionRectangle> RectangleZones;
        
        public fgPhysCollisionFile()
        {
            Rectangles = new List<fgPhysCollisionRectangle>();
            RectangleZones = new List<fgPhysCollisionRectangle>();
        }

        public List<fgPhysDyna> InstanciateColls()
        {
            List<fgPhysDyna> collisions;

            collisions = new List<fgPhysDyna>();
            
            for (int a = 0; a < Rectangles.Count; a++ )
            {
                fgPhysCollisionRectangle rect = Rectangles[a];
                
                fgPhysDyna c = new fgPhysDyna();
                
                c.InitRectangle(0, rect.Rect.Width, rect.Rect.Height);
                c.Rotation = rect.Angle;
                // Bodies sit at rectangle centres, using XNA's integer Center: X 10 with Width 5
                // gives 10 + 5 / 2 = 12.
                c.Position = new Vector2(rect.Rect.Center.X, rect.Rect.Center.Y);
                collisions.Add(c);
            }
            
            return collisions;
        }

        /// <summary>
        /// Returns the first zone with that name; a missing name yields Rectangle(0, 0, 0, 0).
        /// </summary>
        public Rectangle FindZoneByName(string name)
        {
            for (int a = 0; a < RectangleZones.Count; a++)
            {
                if(RectangleZones[a].Name == name)
                {
                    return RectangleZones[a].Rect;
                }
            }

            return new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Returns the index of the first matching rectangle, or -1 when none matches.
        /// </summary>
        public int FindCollIdByName(string name)
        {
            for (int a = 0; a < Rectangles.Count; a++)
            {
                if(Rectangles[a].Name == name)
                {
                    return a;
                }
            }

            return -1;
        }
    }
}
