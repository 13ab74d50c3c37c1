/*
 * Orders file paths, taken from each object's ToString, by the files' creation times.
 */
using System;
using System.Collections;
using System.IO;

namespace BELLEBEX
{
	
	public class OLCreationTimeComparer : IComparer
	{
		public OLCreationTimeComparer()
		{
			
		}
		public int Compare(Object x, Object y)
		{
			DateTime d1 = DateTime.MinValue;
			DateTime d2 = DateTime.MinValue;
			// A missing file keeps DateTime.MinValue, so it sorts before any existing file and
			// ties with other missing ones.
			if(File.Exists(x.ToString()))
			{
				d1 = File.GetCreationTime(x.ToString());
			}
			if(File.Exists(y.ToString()))
			{
				d2 = File.GetCreationTime(y.ToString());
			}
			if(d1 < d2)
				return -1;
			else if(d1 > d2)
				return +1;
			else
				return 0;
		}
	}
}
