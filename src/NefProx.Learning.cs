using System;

namespace CNefProx
{
	partial class NefProx
	{
		#region Mamdani Rule
		/// <summary>
		/// membentuk rule base mamdani dari tiap pattern learning set
		/// </summary>
		void Create_Mamdani_Rule ()
		{
			for (int x = 0; x < lSet.dataset; x++)
			{
				double[] inp = CopyArrayLine (lSet.input, x);
				uRule rule = new uRule (JInput, JOutput);
				for (int i = 0; i < JInput; i++)
				{
					iUnit[i].InProp.Compute_Pattern_Membership (inp, i);
					rule.antecedent[i] = iUnit[i].InProp.Find_Best_Pattern ();
				}

				//pattern tidak membentuk rule jika antecedent sudah ada
				bool exist = false;
				foreach (uRule r in RuleBase)
					exist |= System.Linq.Enumerable.SequenceEqual (r.antecedent, rule.antecedent);
				if (exist)
					continue;

				double[] outp = CopyArrayLine (lSet.output, x);
				for (int j = 0; j < JOutput; j++)
				{
					oUnit[j].OutProp.Compute_Pattern_Membership (outp, j);
					rule.conclusion[j] = oUnit[j].OutProp.Find_Best_Pattern ();
				}
				RuleBase.Add (rule);
			}
			Rule = RuleBase.Count;
		}
		#endregion
	}

	#region Learning Set
	partial class LearningSet
	{
		/// <summary>
		/// menghitung mean, standart deviasi dan pat yang dinormalisasi dari tiap kolom input lalu output
		/// </summary>
		public void CreatePattern ()
		{
			int jInput = input.GetLength (1);
			for (int k = 0; k < PatternMean.Length; k++)
			{
				double[,] pattern = k < jInput ? input : output;
				int index = k < jInput ? k : k - jInput;
				double sum = 0;
				for (int x = 0; x < dataset; x++)
					sum += pattern[x, index];
				PatternMean[k] = sum / dataset;

				sum = 0;
				for (int x = 0; x < dataset; x++)
					sum += Math.Pow (pattern[x, index] - PatternMean[k], 2);
				PatternStdDev[k] = Math.Sqrt (sum / dataset);

				for (int x = 0; x < dataset; x++)
					PatternPats[x, k] = (pattern[x, index] - PatternMean[k]) / PatternStdDev[k];
			}
		}
	}
	#endregion

	#region FuzzyPartition
	partial class FuzzyPartition
	{
		/// <summary>
		/// mengambil satu kolom dari pattern
		/// </summary>
		/// <param name="pattern">pattern</param>
		/// <param name="index">kolom</param>
		double[] CopyArray (double[,] pattern, int index)
		{
			double[] outp = new double [pattern.GetLength(0)];
			for (int i = 0; i < pattern.GetLength(0); i++)
				outp[i] = pattern[i, index];
			return outp;
		}
	}
	#endregion
}
