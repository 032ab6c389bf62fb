using System;

namespace Example
{
	public static class Program
	{
		public static void Main() {
			// Vertical load (Px = 0, Py = 1), US units
			var ic = new InstantaneousCenter.InstantaneousCenter("us", 0, 1);

			// C-shaped weld: top 5 in, vertical 10 in, bottom 5 in, 1/4 in fillet, E70; load at (10, 5)
			Console.WriteLine("ICR_Weld      C  = " + ic.ICR_Weld(5, 10, 5, 0.25, 70, 10, 5));
			Console.WriteLine("Elastic_Weld  C  = " + ic.Elastic_Weld(5, 10, 5, 0.25, 70, 10, 5));

			// Bolts: 3 rows × 2 columns at 3 in; load at (4.5, 3), 3 in from the centroid
			Console.WriteLine("ICR_Bolts     C  = " + ic.ICR_Bolts(3, 2, 3, 3, 0.44, 120, 4.5, 3));
			Console.WriteLine("ICR_Bolts     C' = " + ic.Cprime);
			Console.WriteLine("Elastic_Bolts C  = " + ic.Elastic_Bolts(3, 2, 3, 3, 0.44, 120, 4.5, 3));
		}
	}
}
