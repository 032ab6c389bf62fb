using System;
namespace InstantaneousCenter
{
	public class InstantaneousCenter
	{
		private string units;
		private double Px,Py;
		private double alpha;
		private double Xo,Yo;						//	Instantaneous Center of weld group
		private double Xcg,Ycg;					//	Centroidal values
		private double uFx,uFy;
		private double Pn;
		private double Rn;
		private double C;
		private const int maxPasses = 1000000;	//	A center still swinging after this many passes gives NaN

		private double[] L = new double[36];
		private double[] X = new double[36];		//	X- and Y- distance to weld centroid
		private double[] Y = new double[36];
		private double[] d = new double[36];
		private double[] delta = new double[36];	//	Angle between X-axis and the weld centroid
		private double[] theta = new double[36];		//	Angle between weld and applied load
		private double[] deformationUlt = new double[36];	//	ultimate deformation of an individual weld
		private double[] deformation = new double[36];
		private double[] deformationMax = new double[36];	//	Maximum deformation (combined force-deformation)
		private double[] p = new double[36];
		private double[] Fnw = new double[36];		//	Stress in an individual weld
		private double[] R = new double[36];			//	Force in an individual weld
		private double[] Rx = new double[36];
		private double[] Ry = new double[36];

		public double Cprime{get;set;}	

		public InstantaneousCenter(string units, double Px, double Py)
		{
			this.Px = Px;	
			this.Py = Py;
			this.units = units;
		}

	/**********		Weld ICR		**********/
		public double ICR_Weld(double topLength, double verticalLength, double bottomLength, double weldSize, double electrodeStrength,
								double Ex, double Ey) {

			// Atan2 is called as (Px, Py), so alpha is measured from the Y axis. That is why Px =
			// Pn*sin(alpha) and Py = Pn*cos(alpha) further down.
			alpha = Math.Atan2(Px, Py);
			Xo = Yo = 0;
			int passes = 0;

			// The loop repeats until the applied load and the summed segment forces agree within
			// 0.005 in both directions, or until maxPasses passes have run, as when the center swings
			// across a weld.
			do {
			//	Top horizontal weld
				for (int i = 0; i < 6; i++)
				{
					// The group is split into 36 segments: 6 top, 24 vertical and 6 bottom. Each
					// segment's point is its midpoint, and this fixed count matches the 36-element
					// arrays.
					L[i] = topLength/6;
					X[i] = topLength-i*L[i]-L[i]/2;
					Y[i] = verticalLength;
					d[i] = Math.Sqrt(Math.Pow(X[i]-Xo,2)+Math.Pow(Y[i]-Yo,2));
					delta[i] = Math.Atan2(Y[i] - Yo, X[i] - Xo);
					// For the horizontal welds, theta is the angle between the segment and the
					// direction perpendicular to its radius from the center. The vertical weld
					// uses |delta| directly.
					theta[i] = Math.Abs(Math.PI / 2 - Math.Abs(delta[i]));
					deformationUlt[i] = Math.Min(1.087 * Math.Pow(theta[i] * 180 / Math.PI + 6, -0.65) * weldSize, 0.17 * weldSize);
				}
			//	Vertical weld
				for (int i = 6; i < 30; i++)
				{
					L[i] = verticalLength/24;
					X[i] = 0;
					Y[i] = verticalLength-(i-6)*L[i]-L[i]/2;
					d[i] = Math.Sqrt(Math.Pow(X[i]-Xo,2)+Math.Pow(Y[i]-Yo,2));
					delta[i] = Math.Atan2(Y[i] - Yo, X[i] - Xo);
					theta[i] = Math.Abs(delta[i]);
					deformationUlt[i] = Math.Min( 1.087 * Math.Pow(theta[i] * 180 / Math.PI + 6, -0.65) * weldSize, 0.17 * weldSize);
				}
			//	Bottom horizontal weld
				for (int i = 30; i < 36; i++)
				{
					L[i] = bottomLength/6;
					X[i] = (i-30)*L[i]+L[i]/2;
					Y[i] = 0;
					d[i] = Math.Sqrt(Math.Pow(X[i]-Xo,2)+Math.Pow(Y[i]-Yo,2));
					delta[i] = Math.Atan2(Y[i] - Yo, X[i] - Xo);
					theta[i] = Math.Abs(Math.PI / 2 - Math.Abs(delta[i]));
					deformationUlt[i] = Math.Min(1.087 * Math.Pow(theta[i] * 180 / Math.PI + 6, -0.65) * weldSize, 0.17 * weldSize);
				}
				double deltaCritical = 100;
				Xcg = Ycg = 0;
				for (int i = 0; i < 36; i++) {
					// The segment with the smallest ultimate-deformation-to-distance ratio
					// governs. Every other segment is deformed in proportion to its distance, so
					// none passes its own ultimate value. A segment lying exactly on the center
					// gives d = 0, and the ratio becomes infinite and is never picked.
					if (deformationUlt[i] / d[i] < deltaCritical) {
						deltaCritical = deformationUlt[i] / d[i];	// minimum value of the ultimate deformation-to-distance ratio
					}
					// The weights are segment length over total length, so Xcg and Ycg are the
					// length-weighted centroid of the weld group.
					Xcg += L[i] * X[i] / (topLength + verticalLength + bottomLength);
					Ycg += L[i] * Y[i] / (topLength + verticalLength + bottomLength);
				}
				double Rx_net = 0, Ry_net = 0, M = 0, Sad2 = 0;
				for (int i = 0; i < 36; i++) {
					Sad2 = Sad2 + Math.Pow(d[i],2);                 //Sum(d^2)
					deformation[i] = d[i] * deltaCritical;          //Deformation of partial segment (Eq. 8-28)
					// Each segment's force scales with the shared deformation ratio; shrinking the
					// critical ratio lowers every segment's force together.
					deformationMax[i] = 0.209*Math.Pow(theta[i]*180/Math.PI+2, -0.32)*weldSize;   //Maximum Weld deformation as a function of weld orientation angle, eqn. 8-31
					p[i] = deformation[i]/deformationMax[i];					//p factor (Eq. 8-31)
					// The only difference between the unit branches is the factor applied to
					// electrodeStrength: 1 for "us", 1/10 for "si", and 1/1000 for anything else.
					if (units == "us") {
						Fnw[i] = 0.6*electrodeStrength*(1.0+0.5*Math.Pow(Math.Sin(theta[i]), 1.5))*Math.Pow(p[i]*(1.9-0.9*p[i]),0.3); //Eq. 8-29
					} else if (units == "si") {
						Fnw[i] = 0.6 * (electrodeStrength / 10) * (1.0 + 0.5 * Math.Pow(Math.Sin(theta[i]), 1.5)) * Math.Pow(p[i] * (1.9 - 0.9 * p[i]), 0.3); //Eq. 8-29
					} else {
						Fnw[i] = 0.6 * (electrodeStrength / 1000) * (1.0 + 0.5 * Math.Pow(Math.Sin(theta[i]), 1.5)) * Math.Pow(p[i] * (1.9 - 0.9 * p[i]), 0.3); //Eq. 8-29
					}
					// 0.7071 times weldSize is the effective throat of the weld, so force = stress
					// × throat × segment length.
					R[i] = Fnw[i]*weldSize*0.7071*L[i];
					Rx[i] = -R[i]*Math.Sin(delta[i]);
					Ry[i] = R[i]*Math.Cos(delta[i]);
					Rx_net = Rx_net + Rx[i];
					Ry_net = Ry_net + Ry[i];
					M = M + R[i]*d[i];
				}
				// Pn is the load whose moment about the current center balances the resisting
				// moment M. The lever arm is the eccentricity measured perpendicular to the load
				// direction. As in the bolt methods, it is kept at least 0.00001 from zero, here with its sign.
				double leverArm = (Ex-Xo)*Math.Cos(alpha)-(Ey-Yo)*Math.Sin(alpha);
				Pn = M/Math.CopySign(Math.Max(0.00001, Math.Abs(leverArm)), leverArm);
				double Px = Pn*Math.Sin(alpha);
				double Py = Pn*Math.Cos(alpha);
				this.uFx = Px-Rx_net;
				this.uFy = Py-Ry_net;
				// Each pass shifts the center perpendicular to the unbalanced force, by that force
				// times the mean squared distance over the moment. For example, with Sad2 = 360,
				// 36 segments and M = 50, Rtmp = 0.2, so uFy = 0.1 moves Xo by -0.02.
				double Rtmp = Sad2/(36*M);    //Shift instantaneous center based on delta
				Xo = Xo - this.uFy*Rtmp;
				Yo = Yo + this.uFx*Rtmp;
			} while ((Math.Abs(this.uFy) > 0.005 || Math.Abs(this.uFx) > 0.005) && ++passes < maxPasses);

		//	Get resultant and eccentricity
			if (passes == maxPasses) Pn = double.NaN;
			Rn = Pn;
			// Pn is normalized by verticalLength × weldSize × 16 to give the coefficient C. Rn
			// keeps the unnormalized value.
			C = Pn/(verticalLength*weldSize*16);
			return C;
		}

	/****		Bolt ICR			****/
		public double ICR_Bolts(int boltRows, int boltColumns, double boltRowSpacing, double boltColumnSpacing, double boltArea, double boltFu,
								double Ex, double Ey) {
			alpha = Math.Atan2(Px, Py);
			// The bolt force scale is set to 1, so R and C are relative to a single bolt's
			// ultimate strength. boltArea and boltFu are not used in the calculation.
			double Rult = 1;

			Xcg = (boltColumns-1)*boltColumnSpacing/2;
			Ycg = (boltRows-1)*boltRowSpacing/2;
			Xo = 0;	Yo = 0;
			int passes = 0;

			// As in ICR_Weld, at most maxPasses passes, as when the center swings across a bolt
			do {

				double Rx_net = 0, Ry_net = 0, M = 0, Sad2 = 0;
				for (int i = 0; i < boltColumns; i++) {
					for (int j = 0; j < boltRows; j++) {
						// Bolts are indexed column-major as boltRows*i + j. The arrays hold 36
						// entries, so rows × columns must not exceed 36.
						X[boltRows * i + j] = i * boltColumnSpacing;
						Y[boltRows * i + j] = j * boltRowSpacing;
						d[boltRows * i + j] = Math.Sqrt(Math.Pow(X[boltRows * i + j] - Xo, 2) + Math.Pow(Y[boltRows * i + j] - Yo, 2));
						delta[boltRows * i + j] = Math.Atan2(Y[boltRows * i + j] - Yo, X[boltRows * i + j] - Xo);
						Sad2 = Sad2 + Math.Pow(d[boltRows * i + j], 2);
						// Every bolt shares the same ultimate deformation, so the bolt farthest
						// from the center governs deltaCritical.
						deformationUlt[boltRows * i + j] = 0.34;
					}
				}
				double deltaCritical = 100;
				for (int i = 0; i < boltRows * boltColumns; i++) {
					if ((deformationUlt[i] / d[i]) < deltaCritical) {
						deltaCritical = deformationUlt[i] / d[i];	// minimum value of the ultimate deformation-to-distance ratio
					}
				}
				for (int i = 0; i < boltRows * boltColumns; i++) {
					deformation[i] = d[i] * deltaCritical;
					// Bolt load-deformation curve: R/Rult = (1 - e^(-10Δ))^0.55. At Δ = 0.34 this
					// gives (1 - 0.0334)^0.55 ≈ 0.98.
					R[i] = Rult * Math.Pow( 1 - Math.Exp(-10 * deformation[i]), 0.55);
					Rx[i] = -R[i] * Math.Sin(delta[i]);
					Ry[i] = R[i] * Math.Cos(delta[i]);
					Rx_net = Rx_net + Rx[i];
					Ry_net = Ry_net + Ry[i];
					M += R[i] * d[i];
				}
				// The lever arm is clamped to at least 0.00001 so that zero eccentricity does not
				// divide by zero. A negative arm is clamped the same way.
				Pn = M / Math.Max(0.00001, (Ex - Xo) * Math.Cos(alpha) - (Ey - Yo) * Math.Sin(alpha));
				double Px = Pn * Math.Sin(alpha);
				double Py = Pn * Math.Cos(alpha);
				this.uFx = Px - Rx_net;
				this.uFy = Py - Ry_net;
				double Rtmp = Sad2 / (boltRows * boltColumns * M);      //Shift instantaneous center based on delta
				Xo = Xo - this.uFy * Rtmp;
				Yo = Yo + this.uFx * Rtmp;
			} while ((Math.Abs(this.uFy) > 0.001 || Math.Abs(this.uFx) > 0.001) && ++passes < maxPasses);

		//	Get resultant and eccentricity
			if (passes == maxPasses) Pn = double.NaN;
			C = Pn;
			// Cprime is evaluated about the centroid, not the converged center, and X and Y from
			// the last iteration are reused. Every bolt's deformation is scaled by d[0], the
			// distance of the first bolt.
			Xo = Xcg;
			Yo = Ycg;
			Cprime = 0;

			for (int i = 0; i < boltColumns; i++) {
				for (int j = 0; j < boltRows; j++) {
					d[boltRows * i + j] = Math.Sqrt(Math.Pow(X[boltRows*i + j] - Xo, 2) + Math.Pow(Y[boltRows * i + j] - Yo, 2));
					Cprime = Cprime + d[boltRows * i + j] * Math.Pow((1 - Math.Pow(Math.E, -(10 * d[boltRows * i + j] * deformationUlt[boltRows * i + j] / d[0]))), 0.55);
				}
			}

			return C;
		}

	/****		Weld ELASTIC			****/
		public double Elastic_Weld(double topLength, double verticalLength, double bottomLength, double weldSize, double electrodeStrength,
								double Ex, double Ey) {

			alpha = Math.Atan2(Px, Py);
			// The elastic methods place the center at this centroid and skip iteration, so the
			// result comes from a single pass of the same force equations.
			Xcg = ((Math.Pow(topLength, 2) / 2 + Math.Pow(bottomLength, 2) / 2) / 
						(topLength + verticalLength + bottomLength));
			Ycg = (topLength * verticalLength + Math.Pow(verticalLength, 2) / 2) / 
						(topLength + verticalLength + bottomLength);
			Xo = Xcg;
			Yo = Ycg;
		//	Top horizontal weld
			for (int i = 0; i < 6; i++) {
				L[i] = topLength / 6;
				X[i] = topLength - i * L[i] - L[i] / 2;
				Y[i] = verticalLength;
				d[i] = Math.Sqrt(Math.Pow(X[i] - Xo, 2) + Math.Pow(Y[i] - Yo, 2));
				delta[i] = Math.Atan2(Y[i] - Yo, X[i] - Xo);
				theta[i] = Math.Abs(Math.PI / 2 - Math.Abs(delta[i]));
				deformationUlt[i] = Math.Min(1.087 * Math.Pow(theta[i] * 180 / Math.PI + 6, -0.65) * weldSize, 0.17 * weldSize);
			}
		//	Vertical weld
			for (int i = 6; i < 30; i++) {
				L[i] = verticalLength / 24;
				X[i] = 0;
				Y[i] = verticalLength - (i - 6) * L[i] - L[i] / 2;
				d[i] = Math.Sqrt(Math.Pow(X[i] - Xo, 2) + Math.Pow(Y[i] - Yo, 2));
				delta[i] = Math.Atan2(Y[i] - Yo, X[i] - Xo);
				theta[i] = Math.Abs(delta[i]);
				deformationUlt[i] = Math.Min(1.087 * Math.Pow(theta[i] * 180 / Math.PI + 6, -0.65) * weldSize, 0.17 * weldSize);
			}
		//	Bottom horizontal weld
			for (int i = 30; i < 36; i++) {
				L[i] = bottomLength / 6;
				X[i] = (i - 30) * L[i] + L[i] / 2;
				Y[i] = 0;
				d[i] = Math.Sqrt(Math.Pow(X[i] - Xo, 2) + Math.Pow(Y[i] - Yo, 2));
				delta[i] = Math.Atan2(Y[i] - Yo, X[i] - Xo);
				theta[i] = Math.Abs(Math.PI / 2 - Math.Abs(delta[i]));
				deformationUlt[i] = Math.Min(1.087 * Math.Pow(theta[i] * 180 / Math.PI + 6, -0.65) * weldSize, 0.17 * weldSize);
			}
			double deformationRatioMin = 100;
			for (int i = 0; i < 36; i++) {
				if (deformationUlt[i] / d[i] < deformationRatioMin) {
					deformationRatioMin = deformationUlt[i] / d[i];	// minimum value of the ultimate deformation-to-distance ratio
				}
			}
			double Rx_net = 0, Ry_net = 0, M = 0, Sad2 = 0;
			for (int i = 0; i < 36; i++) {
				Sad2 = Sad2 + Math.Pow(d[i], 2);                 //Sum(d^2)
				deformation[i] = d[i] * deformationRatioMin;          //Deformation of partial segment (Eq. 8-28)
				deformationMax[i] = 0.209 * Math.Pow(theta[i] * 180 / Math.PI + 2, -0.32) * weldSize;   //Maximum Weld deformation as a function of weld orientation angle, eqn. 8-31
				p[i] = deformation[i] / deformationMax[i];                  //p factor (Eq. 8-31)
				if (units == "us") {
					Fnw[i] = 0.6 * electrodeStrength * (1.0 + 0.5 * Math.Pow(Math.Sin(theta[i]), 1.5)) * Math.Pow(p[i] * (1.9 - 0.9 * p[i]), 0.3); //Eq. 8-29
				} else if (units == "si") {
					Fnw[i] = 0.6 * (electrodeStrength / 10) * (1.0 + 0.5 * Math.Pow(Math.Sin(theta[i]), 1.5)) * Math.Pow(p[i] * (1.9 - 0.9 * p[i]), 0.3); //Eq. 8-29
				} else {
					Fnw[i] = 0.6 * (electrodeStrength / 1000) * (1.0 + 0.5 * Math.Pow(Math.Sin(theta[i]), 1.5)) * Math.Pow(p[i] * (1.9 - 0.9 * p[i]), 0.3); //Eq. 8-29
				}
				R[i] = Fnw[i] * weldSize * 0.7071 * L[i];
				Rx[i] = -R[i] * Math.Sin(delta[i]);
				Ry[i] = R[i] * Math.Cos(delta[i]);
				Rx_net += Rx[i];
				Ry_net += Ry[i];
				M += R[i] * d[i];
			}
			// The lever arm is kept at least 0.00001 from zero, with its sign, as in ICR_Weld
			double leverArm = (Ex - Xo) * Math.Cos(alpha) - (Ey - Yo) * Math.Sin(alpha);
			Pn = M / Math.CopySign(Math.Max(0.00001, Math.Abs(leverArm)), leverArm);
			Rn = Pn;

		//	Get resultant and eccentricity
			C = Pn / (verticalLength * weldSize * 16);
			return C;
		}

	/**********		Bolt ELASTIC		**********/ 
		public double Elastic_Bolts(int boltRows, int boltColumns, double boltRowSpacing, double boltColumnSpacing,
										double boltArea, double boltFu, double Ex, double Ey) {
			alpha = Math.Atan2(Px, Py);
			double Rult = 1;

			Xcg = (boltColumns - 1) * boltColumnSpacing / 2;
			Ycg = (boltRows - 1) * boltRowSpacing / 2;
			// Using the centroid as the center with one pass gives the elastic solution. A bolt
			// exactly at the centroid has d = 0 and is skipped by the minimum search.
			Xo = Xcg;
			Yo = Ycg;

			double Rx_net = 0, Ry_net = 0, M = 0, Sad2 = 0;
			for (int i = 0; i < boltColumns; i++) {
				for (int j = 0; j < boltRows; j++) {
					X[boltRows * i + j] = i * boltColumnSpacing;
					Y[boltRows * i + j] = j * boltRowSpacing;
					d[boltRows * i + j] = Math.Sqrt(Math.Pow(X[boltRows * i + j] - Xo, 2) + Math.Pow(Y[boltRows * i + j] - Yo, 2));
					delta[boltRows * i + j] = Math.Atan2(Y[boltRows * i + j] - Yo, X[boltRows * i + j] - Xo);
					Sad2 = Sad2 + Math.Pow(d[boltRows * i + j], 2);
					deformationUlt[boltRows * i + j] = 0.34;
				}
			}
			double deformationRatioMin = 100;
			for (int i = 0; i < boltRows * boltColumns; i++) {
				if ((deformationUlt[i] / d[i]) < deformationRatioMin) {
					deformationRatioMin = deformationUlt[i] / d[i];	// minimum value of the ultimate deformation-to-distance ratio
				}
			}
			for (int i = 0; i < boltRows * boltColumns; i++) {
				deformation[i] = d[i] * deformationRatioMin;
				R[i] = Rult * Math.Pow(1 - Math.Exp(-10 * deformation[i]), 0.55);
				Rx[i] = -R[i] * Math.Sin(delta[i]);
				Ry[i] = R[i] * Math.Cos(delta[i]);
				Rx_net = Rx_net + Rx[i];
				Ry_net = Ry_net + Ry[i];
				M += R[i] * d[i];
			}
			Pn = M / Math.Max(0.00001, (Ex - Xo) * Math.Cos(alpha) - (Ey - Yo) * Math.Sin(alpha));
			C = Pn;
			return C;
		}
	}
}
