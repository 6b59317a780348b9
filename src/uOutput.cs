/*
 * Turns the firing degrees (MF) of an output fuzzy partition's sets into one crisp value. Defuzz
 * chooses its method from IsMOM. When it is true, it takes an MF-weighted mean of one
 * representative point per set, worked out in closed form from the set's parameters. When it is
 * false, it takes a sampled centroid of the sets merged over [Lower, Upper]. Callers must set each
 * set's MF before calling Defuzz, then read Output.
 */
using System;

namespace CNefProx
{
    class uOutput
    {
        /// <summary>
        /// Partition whose sets' MF values and parameters are the only inputs to Defuzz.
        /// </summary>
        private FuzzyPartition outputProp;
        /// <summary>
        /// Result of the last Defuzz call; it is 0 when no set has MF above zero.
        /// </summary>
        private double output;
        /// <summary>
        /// True selects the closed-form weighted mean; false selects the sampled centroid.
        /// </summary>
        private bool isMOM;

        public FuzzyPartition OutProp
        {
            get { return this.outputProp; }
            set { this.outputProp = value; }
        }

        public double Output
        {
            get { return this.output; }
            set { this.output = value; }
        }

        public bool IsMOM
        {
            get { return this.isMOM; }
            set { this.isMOM = value; }
        }

        public uOutput(FuzzyPartition fp) { OutProp = fp; }

        /// <summary>
        /// Maximum S-norm, used to merge the weighted sets at each sample, e.g. Compute_SNorm(0.3,
        /// 0.7) gives 0.7.
        /// </summary>
        public static double Compute_SNorm(double x, double y)
        {
            return (x > y ? x : y);
        }

        public void Defuzz()
        {
            double avg = 0;
            double sum = 0;
            double delta, x;
            if (IsMOM == true)
            {
                // Only sets with MF above zero add to avg and sum, so sets that do not fire have
                // no weight.
                for (int i = 0; i < OutProp.JLing; i++)
                {
                    if (OutProp.fuzzySet[i].MF > 0)
                    {
                        switch (OutProp.Form)
                        {
                            case FuzzyPartition.FuzzyForm.Triangle:
                                // Interior triangles use the midpoint of the cut at height MF,
                                // from a+MF(b-a) to c-MF(c-b). For a=0, b=2, c=10 and MF=0.5 the
                                // cut is 1 to 6, giving 3.5. A shoulder keeps its outer end (a or
                                // c) and takes the cut on the other side.
                                if (OutProp.fuzzySet[i].ls == true)
                                    avg = avg + OutProp.fuzzySet[i].MF * ((OutProp.fuzzySet[i].a + OutProp.fuzzySet[i].MF * (OutProp.fuzzySet[i].b - OutProp.fuzzySet[i].c) + OutProp.fuzzySet[i].c) / 2);
                                else if (OutProp.fuzzySet[i].rs == true)
                                    avg = avg + OutProp.fuzzySet[i].MF * ((OutProp.fuzzySet[i].c + OutProp.fuzzySet[i].MF * (OutProp.fuzzySet[i].b - OutProp.fuzzySet[i].a) + OutProp.fuzzySet[i].a) / 2);
                                else
                                    avg = avg + OutProp.fuzzySet[i].MF * ((OutProp.fuzzySet[i].MF * (2 * OutProp.fuzzySet[i].b - OutProp.fuzzySet[i].c - OutProp.fuzzySet[i].a) + OutProp.fuzzySet[i].a + OutProp.fuzzySet[i].c) / 2);

                                break;
                            case FuzzyPartition.FuzzyForm.Trapezoid:
                                // Trapezoids follow the same idea: interior sets use the midpoint
                                // of a+MF(b-a) and d-MF(d-c). A shoulder pairs its flat edge (b or
                                // c) with the cut on the sloped side.
                                if (OutProp.fuzzySet[i].ls == true)
                                    avg = avg + OutProp.fuzzySet[i].MF * ((OutProp.fuzzySet[i].b + OutProp.fuzzySet[i].MF * (OutProp.fuzzySet[i].c - OutProp.fuzzySet[i].d) + OutProp.fuzzySet[i].d) / 2);
                                else if (OutProp.fuzzySet[i].rs == true)
                                    avg = avg + OutProp.fuzzySet[i].MF * ((OutProp.fuzzySet[i].c + OutProp.fuzzySet[i].MF * (OutProp.fuzzySet[i].b - OutProp.fuzzySet[i].a) + OutProp.fuzzySet[i].a) / 2);
                                else
                                    avg = avg + OutProp.fuzzySet[i].MF * ((OutProp.fuzzySet[i].MF * (OutProp.fuzzySet[i].b + OutProp.fuzzySet[i].c - OutProp.fuzzySet[i].a - OutProp.fuzzySet[i].d) + OutProp.fuzzySet[i].a + OutProp.fuzzySet[i].d) / 2);
                                break;
                            case FuzzyPartition.FuzzyForm.Gaussian:
                                // A shoulder Gaussian shifts from its centre b by a*sqrt(-ln
                                // MF)/(2*GF). At MF=1 the shift is 0. MF is above zero here, so
                                // the log is finite.
                                if (OutProp.fuzzySet[i].ls == true)
                                    avg = avg + OutProp.fuzzySet[i].MF * (OutProp.fuzzySet[i].b + OutProp.fuzzySet[i].a * Math.Sqrt(-Math.Log(OutProp.fuzzySet[i].MF)) / (2 * OutProp.GF));
                                else if (OutProp.fuzzySet[i].rs == true)
                                    avg = avg + OutProp.fuzzySet[i].MF * (OutProp.fuzzySet[i].b - OutProp.fuzzySet[i].a * Math.Sqrt(-Math.Log(OutProp.fuzzySet[i].MF)) / (2 * OutProp.GF));
                                else
                                    avg = avg + OutProp.fuzzySet[i].MF * (OutProp.fuzzySet[i].b);

                                break;
                        }
                        sum = sum + OutProp.fuzzySet[i].MF;
                    }
                }
                // Guards the division when no set fired.
                if (sum > 0)
                    Output = avg / sum;
                else
                    Output = 0;
            }

            // Only one branch runs, so avg and sum still hold their starting zeros here.
            if (IsMOM == false)
            {
                // For example, with Lower 0 and Upper 10, delta is 0.1.
                delta = (OutProp.Upper - OutProp.Lower) / 100;

                // The 101 samples lie at Lower + k * delta, so both Lower and Upper are always in.
                for (int k = 0; k <= 100; k++)
                {
                    x = OutProp.Lower + k * delta;
                    double tmp = 0, fn = 0;
                    for (int j = 0; j < OutProp.JLing; j++)
                    {
                        if (OutProp.fuzzySet[j].MF > 0)
                        {
                            switch (OutProp.Form)
                            {
                                case FuzzyPartition.FuzzyForm.Triangle:
                                    // Triangles add nothing outside their support [a, c].
                                    if ((x >= OutProp.fuzzySet[j].a) && (x <= OutProp.fuzzySet[j].c))
                                    {
                                        fn = uRule.Compute_TNorm(OutProp.fuzzySet[j].MF,
                                            OutProp.fuzzySet[j].MF_Degree(x, OutProp.Form), NefProx.TnormMin);
                                        tmp = Compute_SNorm(tmp, fn);
                                    }
                                    break;

                                case FuzzyPartition.FuzzyForm.Trapezoid:
                                    if ((x >= OutProp.fuzzySet[j].a) && (x <= OutProp.fuzzySet[j].d))
                                    {
                                        fn = uRule.Compute_TNorm(OutProp.fuzzySet[j].MF,
                                            OutProp.fuzzySet[j].MF_Degree(x, OutProp.Form), NefProx.TnormMin);
                                        tmp = Compute_SNorm(tmp, fn);
                                    }
                                    break;

                                // Gaussians have no bounded support, so every sample is evaluated.
                                case FuzzyPartition.FuzzyForm.Gaussian:
                                    fn = uRule.Compute_TNorm(OutProp.fuzzySet[j].MF,
                                            OutProp.fuzzySet[j].MF_Degree(x, OutProp.Form), NefProx.TnormMin);
                                    tmp = Compute_SNorm(tmp, fn);
                                    break;
                            }

                        }
                    }

                    // Sums x weighted by its merged degree, giving a discrete centroid. For
                    // example, samples 4 and 6 with degrees 0.2 and 0.6 give (0.8+3.6)/0.8 = 5.5.
                    avg = avg + x * tmp;
                    sum = sum + tmp;
                }
                if (sum > 0)
                    Output = avg / sum;
                else
                    Output = 0;
            }
        }
    }
}
