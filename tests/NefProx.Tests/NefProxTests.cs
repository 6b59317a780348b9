/*
 * Tests for the NefProx network that drive it through its public calls and check the results,
 * often on text it prints to the console. Capture swaps Console.Out for a StringWriter and
 * restores it afterwards. Train_One builds one-input, one-output networks with three triangular
 * sets on each side and trains them while output is captured. Parallel test runs are turned off at
 * assembly level because the tests share the console and static state.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

//NefProx mencetak lewat System.Console dan TnormMin static
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace CNefProx
{
	public class NefProxTests
	{
		#region Helper
		/// <summary>
		/// melatih network satu input satu output dengan 3 fuzzy set segitiga
		/// </summary>
		static NefProx Train_One (NefProx net, double[] x, double[] y, double minError)
		{
			// Each sample becomes one row of a single-column matrix, which is the shape
			// addLearningSet takes.
			double[,] inp = new double [x.Length, 1];
			double[,] outp = new double [y.Length, 1];
			for (int i = 0; i < x.Length; i++)
			{
				inp[i, 0] = x[i];
				outp[i, 0] = y[i];
			}
			net.MinError = minError;
			net.addLearningSet (inp, outp);
			net.addProperties (
				new FuzzyPartition[] {new FuzzyPartition (3, FuzzyPartition.FuzzyForm.Triangle)},
				new FuzzyPartition[] {new FuzzyPartition (3, FuzzyPartition.FuzzyForm.Triangle)});
			// Train prints while it runs, so the helper captures that text and discards it.
			Capture (net.Train);
			return net;
		}

		/// <summary>
		/// menjalankan run dan mengembalikan apa yang dicetak ke console
		/// </summary>
		static string Capture (Action run)
		{
			StringWriter writer = new StringWriter ();
			TextWriter console = Console.Out;
			Console.SetOut (writer);
			try
			{
				run ();
			}
			finally
			{
				// Restoring in finally means a run that throws does not leave the console
				// redirected for the tests that follow.
				Console.SetOut (console);
			}
			return writer.ToString ();
		}
		#endregion

		#region Start
		[Fact]
		public void Main_Prints_Epochs_Outputs_And_Two_Rules ()
		{
			string text = Capture (() => NefProx.Main (new string[0]));

			Assert.Contains ("jumlah epoch : ", text);
			MatchCollection outputs = Regex.Matches (text, @"hasil output (\S+)");
			Assert.Equal (2, outputs.Count);
			// The printed outputs are parsed back and must fall within 0.01 of the expected
			// values.
			Assert.InRange (double.Parse (outputs[0].Groups[1].Value), 1.051655 - 0.01, 1.051655 + 0.01);
			Assert.InRange (double.Parse (outputs[1].Groups[1].Value), 1.004876 - 0.01, 1.004876 + 0.01);
			Assert.Contains ("Rule ke 2", text);
			Assert.DoesNotContain ("Rule ke 3", text);
			Assert.Contains ("if  x1 is part6 and  x2 is part0 and  x3 is part6 and  x4 is part0 then  y1 is part6", text);
			Assert.Contains ("if  x1 is part0 and  x2 is part6 and  x3 is part0 and  x4 is part6 then  y1 is part0", text);
		}

		[Fact]
		public void Train_Without_Patterns_Throws ()
		{
			NefProx net = new NefProx (1, 1);
			net.addLearningSet (new double[0, 1], new double[0, 1]);
			// With zero patterns, Train is expected to fail with an index error.
			Assert.Throws<IndexOutOfRangeException> (() => net.Train ());
		}
		#endregion

		#region Learning Set
		[Fact]
		public void CreatePattern_Normalises_Inputs_Then_Outputs ()
		{
			NefProx net = new NefProx (1, 1);
			net.addLearningSet (new double[,] {{1}, {3}}, new double[,] {{2}, {6}});

			// Inputs come first and outputs after. Input {1,3}: mean 2 and population deviation
			// sqrt((1+1)/2) = 1. Output {2,6}: mean 4 and deviation 2. So row 0 becomes (1-2)/1 =
			// -1 and (2-4)/2 = -1.
			Assert.Equal (new double[] {2, 4}, net.LSet.PatternMean);
			Assert.Equal (new double[] {1, 2}, net.LSet.PatternStdDev);
			Assert.Equal (new double[,] {{-1, -1}, {1, 1}}, net.LSet.PatternPats);
		}
		#endregion

		#region Mamdani Rule
		[Fact]
		public void Create_Mamdani_Rule_Makes_One_Rule_A_Best_Set ()
		{
			double[] x = {0, 0.1, 0.5, 1};
			NefProx net = Train_One (new NefProx (1, 1), x, x, 0);

			// Four patterns give only three rules because two of them share an antecedent, and
			// Create_Mamdani_Rule skips any pattern whose antecedent already exists in RuleBase.
			Assert.Equal (3, net.Rule);
			Assert.Equal (3, net.RuleBase.Count);
			for (int r = 0; r < 3; r++)
			{
				uRule rule = (uRule)net.RuleBase[r];
				Assert.Equal (r, rule.antecedent[0]);
				Assert.Equal (r, rule.conclusion[0]);
			}
		}

		[Fact]
		public void Create_Mamdani_Rule_Keeps_Given_Rule ()
		{
			uRule given = new uRule (1, 1);
			given.antecedent[0] = 0;
			given.conclusion[0] = 2;
			ArrayList preRule = new ArrayList ();
			preRule.Add (given);
			double[] x = {0, 0.1, 0.5, 1};
			// The given rule already holds antecedent 0, so a pattern matching that antecedent
			// adds no second rule, and the given conclusion of 2 is expected to stay.
			NefProx net = Train_One (new NefProx (1, 1, preRule), x, x, 0);

			Assert.Equal (2, given.conclusion[0]);
			Assert.Single (net.RuleBase.ToArray (), r => ((uRule)r).antecedent[0] == 0);
		}
		#endregion

		#region Defuzzification & Error
		[Fact]
		public void Defuzz_Centre_Of_Gravity_Samples_Both_Ends ()
		{
			FuzzyPartition partition = new FuzzyPartition (3, FuzzyPartition.FuzzyForm.Triangle);
			partition.Create_LingVar (new double[,] {{0}, {1}}, 0);
			uOutput unit = new uOutput (partition);

			partition.fuzzySet[0].MF = 1;
			unit.Defuzz ();
			double left = unit.Output;
			// Reset_MF is called before the last set is switched on, so the first set no longer
			// counts. The outputs for the two ends are then expected to sum to 1, mirror images
			// around 0.5.
			partition.Reset_MF ();
			partition.fuzzySet[2].MF = 1;
			unit.Defuzz ();

			Assert.Equal (1, left + unit.Output, 9);
		}

		[Fact]
		public void Training_Error_Adds_Every_Pattern ()
		{
			NefProx net = Train_One (new NefProx (1, 1), new double[] {0, 0.5, 1}, new double[] {0, 1, 0.5}, 0.05);

			// With MinError 0.05, each trained point must come back within 0.15 of its target.
			Assert.InRange (net.Generate_Output (new double[] {0})[0], -0.15, 0.15);
			Assert.InRange (net.Generate_Output (new double[] {0.5})[0], 0.85, 1.15);
		}

		[Fact]
		public void Training_Tunes_Inputs_By_Every_Output ()
		{
			//urutan output tidak boleh mengubah input partition yang dipelajari
			double[,] x = {{0}, {0.3}, {0.6}, {1}};
			// The same input column is trained twice, with the two output columns swapped. The
			// learned input partitions must match set for set, and the middle peak must have moved
			// away from 0.5.
			FuzzyPartition[] inputs = new FuzzyPartition[2];
			for (int n = 0; n < 2; n++)
			{
				double[,] y = new double [4, 2];
				for (int i = 0; i < 4; i++)
				{
					y[i, n] = x[i, 0];
					y[i, 1 - n] = x[i, 0] * x[i, 0];
				}
				NefProx net = new NefProx (1, 2);
				net.addLearningSet (x, y);
				inputs[n] = new FuzzyPartition (3, FuzzyPartition.FuzzyForm.Triangle);
				net.addProperties (new FuzzyPartition[] {inputs[n]},
					new FuzzyPartition[] {new FuzzyPartition (3, FuzzyPartition.FuzzyForm.Triangle), new FuzzyPartition (3, FuzzyPartition.FuzzyForm.Triangle)});
				Capture (net.Train);
			}

			Assert.NotEqual (0.5, inputs[0].fuzzySet[1].b);
			for (int j = 0; j < 3; j++)
			{
				Assert.Equal (inputs[0].fuzzySet[j].a, inputs[1].fuzzySet[j].a);
				Assert.Equal (inputs[0].fuzzySet[j].b, inputs[1].fuzzySet[j].b);
				Assert.Equal (inputs[0].fuzzySet[j].c, inputs[1].fuzzySet[j].c);
			}
		}
		#endregion
	}
}
