using System;
using System.Threading.Tasks;
using Xunit;
using IC = InstantaneousCenter.InstantaneousCenter;

namespace InstantaneousCenterTests
{
	public class InstantaneousCenterTests
	{
		//	Force of a bolt at its ultimate deformation 0.34: (1 - e^(-10 * 0.34))^0.55
		private static readonly double boltUlt = Math.Pow(1 - Math.Exp(-3.4), 0.55);
		//	2 × 2 bolts at 3 in about their centroid: every bolt is d = 3/√2 away and reaches 0.34, so M = 4·R·d
		private static readonly double moment2x2 = 4 * boltUlt * 3 / Math.Sqrt(2);

		[Fact]
		public void IcrWeldCoefficientDoesNotChangeWithWeldSize() {
			// C is divided by weldSize × 16, so the weld size cancels out
			var ic = new IC("us", 0, 1);
			double small = ic.ICR_Weld(5, 10, 5, 0.25, 70, 10, 5);
			double large = ic.ICR_Weld(5, 10, 5, 0.5, 70, 10, 5);
			Assert.True(small > 0);
			Assert.Equal(small, large, 4);
		}

		[Fact]
		public void IcrBoltsConcentricLoadGivesEveryBoltItsUltimateForce() {
			// 3 rows × 2 columns at 3 in, vertical load through the centroid (1.5, 3)
			var ic = new IC("us", 0, 1);
			double c = ic.ICR_Bolts(3, 2, 3, 3, 0.44, 120, 1.5, 3);
			Assert.Equal(6 * boltUlt, c, 0.01);
			// Cprime about the centroid: 4 corner bolts at dmax = √(1.5² + 3²), 2 middle bolts at 1.5
			double dMax = Math.Sqrt(1.5 * 1.5 + 3 * 3);
			double cPrime = 4 * dMax * boltUlt + 2 * 1.5 * Math.Pow(1 - Math.Exp(-3.4 * 1.5 / dMax), 0.55);
			Assert.Equal(cPrime, ic.Cprime, 9);
		}

		[Fact]
		public void ElasticWeldCoefficientDoesNotChangeWithWeldSize() {
			// The centroid of the group, and so C, cannot move with the weld size
			var ic = new IC("us", 0, 1);
			Assert.Equal(ic.Elastic_Weld(5, 10, 5, 0.25, 70, 10, 5), ic.Elastic_Weld(5, 10, 5, 0.5, 70, 10, 5), 9);
		}

		[Fact]
		public void ElasticBoltsMatchesHandCalculation() {
			// C = M / e, with e = 3 in
			var ic = new IC("us", 0, 1);
			Assert.Equal(moment2x2 / 3, ic.Elastic_Bolts(2, 2, 3, 3, 0.44, 120, 4.5, 1.5), 9);
		}

		[Fact]
		public void LeverArmIsClampedAtZeroEccentricity() {
			// Bolts: a zero or negative lever arm is taken as 0.00001
			var ic = new IC("us", 0, 1);
			double clamped = moment2x2 / 0.00001;
			Assert.Equal(clamped, ic.Elastic_Bolts(2, 2, 3, 3, 0.44, 120, 1.5, 1.5), 3);
			Assert.Equal(clamped, ic.Elastic_Bolts(2, 2, 3, 3, 0.44, 120, -1.5, 1.5), 3);
			// Elastic weld: through the centroid (1.25, 5), C is 1 / 0.00001 times C with a 1 in arm
			Assert.Equal(ic.Elastic_Weld(5, 10, 5, 0.25, 70, 2.25, 5) / 0.00001, ic.Elastic_Weld(5, 10, 5, 0.25, 70, 1.25, 5), 3);
			// ICR weld: a load through the starting center (0, 0) has the C of any other point on its line
			var inclined = new IC("us", 1, 1);
			Assert.Equal(inclined.ICR_Weld(5, 10, 5, 0.25, 70, 10, 10), inclined.ICR_Weld(5, 10, 5, 0.25, 70, 0, 0), 4);
		}

		[Fact(Timeout = 60000)]
		public async Task IcrGivesNaNWhenTheCenterNeverSettles() {
			var ic = new IC("us", 0, 1);
			// 3 × 2 bolts at 3 in, load 5.5 in from the centroid: the center swings across bolt (0, 3)
			Assert.True(double.IsNaN(await Task.Run(() => ic.ICR_Bolts(3, 2, 3, 3, 0.44, 120, 7, 3))));
			// A lone vertical weld, load 15 in away: the center swings across the weld
			Assert.True(double.IsNaN(await Task.Run(() => ic.ICR_Weld(0, 10, 0, 0.25, 70, 15, 5))));
		}

		[Fact]
		public void WeldUnitsScaleElectrodeStrength() {
			// electrodeStrength is taken as is for "us", divided by 10 for "si" and by 1000 otherwise
			var us = new IC("us", 0, 1);
			var si = new IC("si", 0, 1);
			var other = new IC("other", 0, 1);
			double icr = us.ICR_Weld(5, 10, 5, 0.25, 70, 10, 5);
			Assert.Equal(icr, si.ICR_Weld(5, 10, 5, 0.25, 700, 10, 5), 9);
			Assert.Equal(icr, other.ICR_Weld(5, 10, 5, 0.25, 70000, 10, 5), 9);
			double elastic = us.Elastic_Weld(5, 10, 5, 0.25, 70, 10, 5);
			Assert.Equal(elastic, si.Elastic_Weld(5, 10, 5, 0.25, 700, 10, 5), 9);
			Assert.Equal(elastic, other.Elastic_Weld(5, 10, 5, 0.25, 70000, 10, 5), 9);
		}

		[Fact]
		public void CoefficientFallsAsEccentricityGrows() {
			var ic = new IC("us", 0, 1);
			Assert.True(ic.ICR_Weld(5, 10, 5, 0.25, 70, 20, 5) < ic.ICR_Weld(5, 10, 5, 0.25, 70, 10, 5));
			// Bolts: 3 in and 10 in from the centroid (1.5, 3)
			Assert.True(ic.ICR_Bolts(3, 2, 3, 3, 0.44, 120, 11.5, 3) < ic.ICR_Bolts(3, 2, 3, 3, 0.44, 120, 4.5, 3));
		}
	}
}
