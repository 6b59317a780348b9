/*
 * Approximates a numeric function with a neuro-fuzzy network and trains it from sample data. Each
 * input and output variable holds a FuzzyPartition of FuzzySet objects, and each uRule maps one
 * partition index per input to one per output. The caller sets the variable counts, then calls
 * addLearningSet, then addProperties, then Train. Train spreads every partition evenly over its
 * data range, builds the rule base and runs training epochs. Each pattern is propagated
 * (memberships, rule strengths, defuzzification, error), deltas are accumulated into
 * FuzzySet.D_a..D_d, and Adapt_LingVar applies them. Memberships live in the shared FuzzySet.MF
 * fields, so each propagation overwrites the previous one.
 */
using System;
using System.Collections;

namespace CNefProx
{
	partial class NefProx
	{
		#region Attribute

		#region Initialization
		/// <summary>
		/// When true, deltas build up over a whole epoch and are applied once, divided by the
		/// pattern count; when false they are applied after every pattern.
		/// </summary>
		private bool isBatch = false;
		/// <summary>
		/// Training cannot stop until the epoch counter exceeds this value, even if another stop
		/// condition already holds.
		/// </summary>
		private int minepoch = 0;
		/// <summary>
		/// Training stops once the epoch counter exceeds this value, so the default of 2000 ends at
		/// epoch 2001 at the latest.
		/// </summary>
		private int maxepoch = 2000;
		/// <summary>
		/// Training stops when the epoch's RMS error is at or below this value.
		/// </summary>
		private double minerror = 0;
		/// <summary>
		/// Training stops when more than this many epochs have passed since the epoch with the
		/// lowest error.
		/// </summary>
		private int chgepoch = 100;
		#endregion

		#region Learning Parameter

		#region step-size parameter
		/// <summary>
		/// Step sizes that scale the deltas; Nefprox_Training multiplies all four by 1.1 or 0.9 as
		/// the error history changes.
		/// </summary>
		public double sigma_a = 0.01;
		public double sigma_b = 0.01;
		public double sigma_c = 0.01;
		public double sigma_d = 0.01;
		/// <summary>
		/// Only stores the last value given to Alfa; training changes the sigma fields, not this
		/// one.
		/// </summary>
		private double alfa;
		#endregion
		#endregion

		#region array sets
		public System.Collections.ArrayList pats = new System.Collections.ArrayList ();
		public System.Collections.ArrayList RuleBase = new System.Collections.ArrayList ();
		#endregion
		private int jInput;
		int jOutput;
		int rule;
		#endregion

		#region Learning Set

		#region inputs & outputs properties
		public double[,] mean;
		/// <summary>
		/// One unit per input variable, allocated by the JInput setter; the entries stay null until
		/// addProperties fills them.
		/// </summary>
		public uInput[] iUnit;
		public uOutput[] oUnit;
		#endregion

		private LearningSet lSet;
		#endregion

		#region Variables

		/// <summary>
		/// Static, so every NefProx instance shares it: true uses minimum as the AND of
		/// antecedents, false uses product.
		/// </summary>
		public static bool tn_min = true; // defaul t-norm minimum
		/// <summary>
		/// Sums squared errors over one epoch, then Nefprox_Training replaces the sum with the RMS
		/// error.
		/// </summary>
		double Error;
		/// <summary>
		/// Signed errors (target minus output) of the last propagated pattern, one per output;
		/// Nefprox_Compute_Delta reads them after Mamdani_Propagate writes them.
		/// </summary>
		double[] errors;
		#endregion

		//Access to attribute
		#region Access to Attribute

		#region initialization		
		public int MinEpoch
		{
			get{return minepoch;}
			set{minepoch = value;} 
		}
		public int MaxEpoch
		{
			get{return maxepoch;}
			set{maxepoch = value;} 
		}
		public int ChgEpoch
		{
			get{return chgepoch;}
			set{chgepoch = value;}
		}
		public double MinError
		{
			get{return minerror;}
			set{minerror = value;}
		}
		public double Alfa
		{
			get{return alfa;}
			set
			{
				// Sets all four step sizes to the same value, overwriting any value that training
				// has rescaled.
				alfa = value;
				sigma_a = value;
				sigma_b = value;
				sigma_c = value;
				sigma_d = value;
			}
		}

		public bool IsBatch
		{
			get{return isBatch;}
			set{isBatch = value;}
		}

		public static bool TnormMin
		{
			get{return tn_min;}
			set{tn_min = value;}
		}
		#endregion

		//learning set
		#region inputs & output
		public int JInput
		{
			get{return jInput;}
			// Allocates a new unit array, which drops any partitions added earlier, so set this
			// before addProperties.
			set{jInput = value ; iUnit = new uInput[value];}
		}

		public int JOutput
		{
			get{return jOutput;}
			// Also reallocates oUnit and errors, with the same ordering rule as JInput.
			set {jOutput = value; oUnit = new uOutput[value]; errors = new double[value];}
		}

		public int Rule
		{
			get{return rule;}
			set{rule = value;}
		}

		public LearningSet LSet
		{
			get{return lSet;}
			set{lSet = value;}
		}		
		#endregion
		#endregion

		#region Constructor
		/// <summary>
		/// Leaves iUnit, oUnit and errors null until JInput and JOutput are set.
		/// </summary>
		public NefProx()
		{
			Rule = 0;
		}
		public NefProx (int jInput, int jOutput, System.Collections.ArrayList preRule)
		{
			JInput = jInput;
			JOutput = jOutput;
			Rule = preRule.Count;
			// RuleBase now refers to the caller's list itself, so rules added to either one are
			// seen by both.
			RuleBase = preRule;
		}
		public NefProx (int jInput, int jOutput)
		{
			JInput = jInput;
			JOutput = jOutput;
			Rule = 0;
		}
		#endregion

		#region Learning Set function
		/// <summary>
		/// menambahkan input data
		/// </summary>
		/// <param name="inp">inputs pattern</param>
		/// <param name="outp">outputs pattern</param>
		public void addLearningSet (double[,] inp, double[,] outp)
		{
			// Sizes the set by the row count of inp and replaces any earlier learning set. The
			// following assignments replace the arrays the constructor allocated with the caller's
			// own arrays.
			lSet = new LearningSet (JInput, JOutput, inp.GetLength(0));
			lSet.input = inp;
			lSet.output = outp;
			lSet.CreatePattern ();
		}

		/// <summary>
		/// Indexes iUnit and oUnit by the argument lengths, so longer arrays than JInput or JOutput
		/// throw IndexOutOfRangeException. Each unit wraps the given partition object itself.
		/// </summary>
		public void addProperties (FuzzyPartition[] inp, FuzzyPartition[] outp)
		{
			for (int i = 0; i < inp.Length; i++)
				iUnit[i] = new uInput (inp[i]);
			for (int i = 0; i < outp.Length; i++)
				oUnit[i] = new uOutput (outp[i]);
		}
		/// <summary>
		/// Copies one row into a new array; for example, row 1 of Main's 2×4 inputs gives the four
		/// values of the second pattern.
		/// </summary>
		double[] CopyArrayLine (double[,] Pattern, int line)
		{
			double[] outp = new double [Pattern.GetLength(1)];
			for (int i =0 ; i < Pattern.GetLength(1); i++)
				outp[i] = Pattern[line, i];
			return outp;
		}
		#endregion

		#region Nefprox Function		
		/// <summary>
		/// reset output to zero in performing mamdani inferancing
		/// </summary>
		void Reset_Mamdani_Output ()
		{
			// Output memberships must start at zero because Compute_Mamdani_RuleFulFillment
			// combines each new rule strength with the value already there; without the reset, the
			// last pattern's values would leak in.
			for (int i = 0; i < this.jOutput; i++)
				this.oUnit[i].OutProp.Reset_MF();
		}

		/// <summary>
		/// Reset delta input and output
		/// </summary>
		void Nefprox_Reset_Delta ()
		{
			// Clears the accumulated deltas so the next adaptation step uses only new
			// contributions.
			for (int i = 0; i < JInput; i++)
			{
				this.iUnit[i].InProp.Reset_Delta();}
			for (int j = 0; j < JOutput; j++)
			{
				this.oUnit[j].OutProp.Reset_Delta();}
		}

		/// <summary>
		/// Compute MF rule in calculating mamdani inferencing
		/// </summary>
		void Compute_Mamdani_RuleFulFillment ()
		{
			// For each rule, the firing strength is the t-norm of its antecedent memberships,
			// starting from 1, which leaves both min and product unchanged. A negative antecedent
			// index skips that input. For example, memberships 0.6 and 0.3 give 0.3 with min and
			// 0.18 with product.
			foreach (uRule Rule in RuleBase)
			{
				double MF = 1;
				int[] a = Rule.antecedent;
				int[] c = Rule.conclusion;
				//computing membership antecedent
				for (int i = 0; i < JInput; i++)
				{
					if (a[i] >= 0)
						MF = uRule.Compute_TNorm (MF, this.iUnit[i].InProp.fuzzySet[a[i]].MF, TnormMin);
				}
				Rule.MF = MF;
				//computing membership output for each partition
				for (int j = 0; j < JOutput; j++)
				{
					// Only firing rules touch the outputs. Each one combines its strength into its
					// conclusion set's MF with the s-norm, so rules that share a conclusion add up
					// in that set.
					if (MF > 0)
						this.oUnit[j].OutProp.fuzzySet[c[j]].MF = uOutput.Compute_SNorm (MF, this.oUnit[j].OutProp.fuzzySet[c[j]].MF);
				}
			}
		}

		/// <summary>
		/// compute squared error for every pattern
		/// </summary>
		/// <param name="x">a pattern</param>
		/// <returns>error</returns>
		double Compute_Mamdani_Error (int x)
		{
			// Sums squared errors over the outputs and stores each signed error. For example,
			// target 1.05 and output 1.00 store 0.05 and add 0.0025.
			double E = 0;
			for (int j = 0; j < JOutput; j++)
			{
				errors[j] = lSet.output[x, j] - oUnit[j].Output;
				E += Math.Pow (errors[j], 2);
			}
			return E;
		}

		/// <summary>
		/// propagate a pattern through the network
		/// </summary>
		/// <param name="x">pattern</param>
		/// <returns>error</returns>
		double Mamdani_Propagate (int x)
		{
			//menghitung membership degree input dalam tiap fuzzy
			double[] inp = CopyArrayLine (this.LSet.input, x);

			// The order is fixed: input memberships, then output reset, then rule strengths, then
			// defuzzification, then error. Each step reads what the previous one wrote into the
			// fuzzy sets.
			for (int i = 0; i < JInput; i++)
				iUnit[i].InProp.Compute_Pattern_Membership (inp, i);

			//reset output
			Reset_Mamdani_Output ();

			//menghitung firing strenght dari tiap rule membership = antecedent -> input, consequent -> output
			Compute_Mamdani_RuleFulFillment ();
			
			//menghitung output value dikali dengan firing strength
			for (int i = 0; i < jOutput; i++)
				oUnit[i].Defuzz ();
			
			//menghitung nilai error
			double E = Compute_Mamdani_Error (x);
			// Adds this pattern's squared error to the epoch total that Nefprox_Training turns
			// into RMS.
			this.Error += E;
			return E;
		}

		/// <summary>
		/// Print Fuzzy Set Learning
		/// </summary>
		void Print_FuzzySet ()
		{
			// Writes the a, b, c and d parameters of every input set and then every output set to
			// the console.
			for (int i = 0; i < JInput; i++)
			{
				System.Console.WriteLine ("input partition");
				for (int j = 0; j < iUnit[i].InProp.JLing; j++)
				{			
					System.Console.Write ("a :"+ iUnit[i].InProp.fuzzySet[j].a);
					System.Console.Write (" b :"+ iUnit[i].InProp.fuzzySet[j].b);
					System.Console.Write (" c :"+ iUnit[i].InProp.fuzzySet[j].c);
					System.Console.Write (" d :"+ iUnit[i].InProp.fuzzySet[j].d);
					System.Console.WriteLine ();
				}
			}
			
			for (int i = 0; i < JOutput; i++)
			{
				System.Console.WriteLine ("output partition");
				for (int j = 0; j < oUnit[i].OutProp.JLing; j++)
				{
					System.Console.Write ("a :"+ oUnit[i].OutProp.fuzzySet[j].a);
					System.Console.Write (" b :"+ oUnit[i].OutProp.fuzzySet[j].b);
					System.Console.Write (" c :"+ oUnit[i].OutProp.fuzzySet[j].c);
					System.Console.Write (" d :"+ oUnit[i].OutProp.fuzzySet[j].d);
					System.Console.WriteLine ();
				}
			}
		}


		/// <summary>
		/// norm divides the accumulated deltas: 1 in online mode, the pattern count in batch mode,
		/// so a batch applies the average delta.
		/// </summary>
		void Nefprox_Adapt (int norm)
		{
			for (int j = 0; j < JInput; j++)
			{
				this.iUnit[j].InProp.Adapt_LingVar (norm);	
			}
			for (int j = 0; j < JOutput; j++)
			{
				this.oUnit[j].OutProp.Adapt_LingVar (norm);	
			}
		}

		#region Backpropagate Mamdani
		/// <summary>
		/// Starts by overwriting each output set's MF with its membership of the target value, so
		/// the code below reads target memberships rather than rule-combined ones. For each firing
		/// rule, del = (2μ − 1)·|e|. With μ = 0.75 and e = −0.1, del is +0.05; a target outside the
		/// set (μ = 0) gives −|e|. The per-output del values add up into rule.Error.
		/// </summary>
		void Nefprox_Compute_Delta (double[] inPats, double[] outPats)
		{
			double btemp = 0;
			for (int j=0; j < jOutput; j++)
				oUnit[j].OutProp.Compute_Pattern_Membership (outPats, j);
			//compute ukuran nilai error rule yang menjadi penyebab terjadinya error
			foreach (uRule rule in RuleBase)
			{
				if (rule.MF > 0)
				{
					rule.Error = 0;

					//menghitung gradient kesalahan dari tiap output
					for (int j = 0; j < JOutput; j++)
					{
						int i = rule.conclusion[j];
						//compute the absolute error
						double del = (2 * oUnit[j].OutProp.fuzzySet[i].MF - 1) * Math.Abs (errors[j]);
						rule.Error += del;
					
						switch (this.oUnit[j].OutProp.Form)
						{
							case FuzzyPartition.FuzzyForm.Triangle:
								// For triangles, del is scaled by the width c − a and the rule
								// strength. btemp takes the sign of errors[j] and is added to a, b
								// and c alike, which shifts the whole set.
								del *= (oUnit[j].OutProp.fuzzySet[i].c - oUnit[j].OutProp.fuzzySet[i].a) * rule.MF;
								btemp = sigma_b * errors[j] * (oUnit[j].OutProp.fuzzySet[i].c - oUnit[j].OutProp.fuzzySet[i].a) * (1 - oUnit[j].OutProp.fuzzySet[i].MF) * rule.MF;
								// reset lower and upper			
								if (oUnit[j].OutProp.fuzzySet[i].MF > 0)
								{
									// When the target lies inside the set, a positive del moves a
									// right and c left, narrowing the set; a negative del widens
									// it.
									this.oUnit[j].OutProp.fuzzySet[i].D_a += sigma_a * del + btemp;
									this.oUnit[j].OutProp.fuzzySet[i].D_c += -sigma_c * del + btemp;
									this.oUnit[j].OutProp.fuzzySet[i].D_b += btemp ;
								}	
								else
								{
									this.oUnit[j].OutProp.fuzzySet[i].D_b += btemp ;
									// When the target lies outside an asymmetric set, a and c move
									// in the same direction, with the sign of del reversed when
									// the target is at or left of the peak b.
									if (this.oUnit[j].OutProp.Asym)
										if (outPats[j] > this.oUnit[j].OutProp.fuzzySet[i].b)
										{
											this.oUnit[j].OutProp.fuzzySet[i].D_a += sigma_a * del + btemp;
											this.oUnit[j].OutProp.fuzzySet[i].D_c += sigma_c * del + btemp;
										}
										else
										{
											this.oUnit[j].OutProp.fuzzySet[i].D_a += - sigma_a * del + btemp;
											this.oUnit[j].OutProp.fuzzySet[i].D_c += - sigma_c * del + btemp;
										}
									else
									{
										this.oUnit[j].OutProp.fuzzySet[i].D_a += sigma_a * del + btemp;
										this.oUnit[j].OutProp.fuzzySet[i].D_c += - sigma_c * del + btemp;
									}

								}
								break;
							case FuzzyPartition.FuzzyForm.Trapezoid:
								// Trapezoid outputs get no parameter deltas, though their del
								// still counts in rule.Error.
								break;
							case FuzzyPartition.FuzzyForm.Gaussian:
								// For Gaussians, del is scaled by the width a and only the centre
								// b gets a delta; D_a is set to zero, which also clears any width
								// delta accumulated earlier in a batch.
								del *= oUnit[j].OutProp.fuzzySet[i].a;
								btemp = sigma_b * errors[j] * oUnit[j].OutProp.fuzzySet[i].a * (1 - oUnit[j].OutProp.fuzzySet[i].MF) * rule.MF;
								oUnit[j].OutProp.fuzzySet[i].D_b += btemp;
								oUnit[j].OutProp.fuzzySet[i].D_a = 0;
								
								break;
						}
					}
					// Multiplies by MF(1 − MF). A rule at strength 0.4 keeps 0.24 of its error; a
					// rule at exactly 1 gets zero and changes no input set.
					rule.Error *= rule.MF * (1 - rule.MF);
					//mencari gradient dari input
					for (int i = 0; i < JInput; i++)
					{
						int j = rule.antecedent[i];
						switch (iUnit[i].InProp.Form)
						{
							case FuzzyPartition.FuzzyForm.Triangle:
								// db grows with the rule error, the set width and 1 − μ. A
								// positive rule error moves a left and c right, widening the set,
								// and btemp shifts it toward the side of b on which the input
								// lies.
								double db = rule.Error * (iUnit[i].InProp.fuzzySet[j].c - iUnit[i].InProp.fuzzySet[j].a) * (1 - iUnit[i].InProp.fuzzySet[j].MF);
								btemp = sigma_b * db * Sgn (inPats[i] - iUnit[i].InProp.fuzzySet[j].b);
								// Update fuzzy set only if affected
								if (!this.iUnit[i].InProp.Asym || inPats[i] <= this.iUnit[i].InProp.fuzzySet[j].b)
									this.iUnit[i].InProp.fuzzySet[j].D_a += - sigma_a * db + btemp;

								// For an asymmetric set, only the edge on the input's side of b
								// moves; an input exactly at b moves both edges.
								if (!this.iUnit[i].InProp.Asym || inPats[i] >= this.iUnit[i].InProp.fuzzySet[j].b)
									this.iUnit[i].InProp.fuzzySet[j].D_c += sigma_c * db + btemp;

								this.iUnit[i].InProp.fuzzySet[j].D_b += btemp;							
								break;
							case FuzzyPartition.FuzzyForm.Trapezoid:
								break;
							case FuzzyPartition.FuzzyForm.Gaussian:
								// For Gaussian inputs, the width a changes by σa·da and the centre
								// moves by the sign of x − b.
								double da = rule.Error * iUnit[i].InProp.fuzzySet[j].a * (1 - iUnit[i].InProp.fuzzySet[j].MF);
								btemp = sigma_b * da * Sgn (inPats[i] - iUnit[i].InProp.fuzzySet[j].b);

								this.iUnit[i].InProp.fuzzySet[j].D_a += sigma_a * da;
								this.iUnit[i].InProp.fuzzySet[j].D_b += btemp;
								break;
						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns −1, 0 or 1; for example, Sgn(−0.2) is −1, and an input exactly at the centre
		/// gives no centre shift.
		/// </summary>
		int Sgn (double x)
		{
			return x < 0 ? -1: x == 0 ? 0 : 1;
		}

		#region Nefprox Training
		/// <summary>
		/// Runs epochs until a stop condition holds, prints the epoch count and returns it.
		/// </summary>
		int Nefprox_Training ()
		{
			//initialization learning set and nefprox
			bool stop = false;
			int epoch = 0;
			int errCase = 0;
			int errEpoch = 0;
			double minErr = 0;
			double maxErr = 0;
			int minci = 0;

			double[] pat1, pat2;
			this.Nefprox_Reset_Delta();
			this.Error = 0;

			while (!stop)
			{
				epoch++;
				this.Error = 0;
				//recall all pattern
				for (int i = 0; i < lSet.dataset; i++)
				{
					//menghitung error dari setiap pattern
					Mamdani_Propagate (i);

					//mencari gradient fuzzy set from begining pattern
					pat1 = this.CopyArrayLine (this.LSet.input, i);
					pat2 = this.CopyArrayLine (this.LSet.output, i);

					this.Nefprox_Compute_Delta (pat1, pat2);
					
					// In online mode, each pattern's deltas are applied at once, so the next
					// pattern propagates through the updated sets.
					if (IsBatch == false)
					{
						this.Nefprox_Adapt (1);	
						this.Nefprox_Reset_Delta();
					}
				}			
				
				// Turns the summed squares into RMS over all pattern-output pairs. For example, 2
				// patterns, 1 output and a sum of 0.0008 give sqrt(0.0004) = 0.02.
				this.Error = Math.Sqrt(this.Error/(lSet.dataset * JOutput));
				
				if (IsBatch)
				{
					this.Nefprox_Adapt (lSet.dataset);
					this.Nefprox_Reset_Delta();
				}
				// The first epoch seeds the best error and records epoch 1 as the best epoch.
				if (epoch == 1)
				{
					minErr = Error;
					maxErr = Error;
					minci = 1;
				}
				else
				{
					if (minErr > Error)
					{
						minErr = Error;
						// minci records the best epoch, which the chgepoch stop condition measures
						// against.
						minci = epoch;
					}
					
					// maxErr holds the previous epoch's error here. errCase shifts in a 1 when the
					// error rose and a 0 otherwise, with the newest epoch in the lowest bit.
					if (maxErr < Error)
					{
						errCase <<= 1;	// shifting left
						errCase++;		//LSB = 1 --> set bit to 1;
					}
					else
						errCase <<= 1;
					
					// errEpoch starts at 0, so the first check runs at epoch 4 and later checks
					// run every four epochs after it. The mask keeps only the last four rise or
					// fall bits.
					if (epoch - errEpoch >= 4)		//set epoch to ignorance the warning
					{
						errCase &= 0x0f;	//AND operation with bit index 0 - 3
						// No rise in the inspected epochs, so all step sizes grow by 10%.
						if (errCase == 0)	//not achieving minimum
						{
							this.sigma_a *= 1.1;
							this.sigma_b *= 1.1;
							this.sigma_c *= 1.1;
							this.sigma_d *= 1.1;
						}
						// Each listed pattern has its newest bit set, meaning the latest epoch
						// rose. For example, 0x5 means rises in the newest and third-newest
						// epochs. These shrink the steps by 10%; other patterns, such as 0x6 or
						// 0x9, leave them unchanged.
						if ( errCase == 0x3 || errCase == 0x5 || errCase == 0x7 || errCase == 0xb || errCase == 0xf)	//not composing the MF
						{
							this.sigma_a *= 0.9;
							this.sigma_b *= 0.9;
							this.sigma_c *= 0.9;
							this.sigma_d *= 0.9;
						}
						errEpoch = epoch;
					}
				}

				// Stores this epoch's error so that the next epoch's comparison works against it.
				maxErr = this.Error;
				// Any of the three conditions can end training, but only once epoch exceeds
				// minepoch. With the defaults, training stops when 100 epochs pass after the best
				// one, or at epoch 2001.
				stop = (this.Error <= this.minerror || epoch > maxepoch || (epoch - minci) > this.chgepoch) && epoch > minepoch;
			}
			System.Console.WriteLine ("jumlah epoch : " + epoch);
			return epoch;
		}

		#region Test after learning
		/// <summary>
		/// Propagates every training pattern through the trained sets and prints the target, the
		/// output and their difference; this also adds to Error.
		/// </summary>
		void Mamdani_Test_Pattern ()
		{
			
			//recall all pattern
			for (int i = 0; i < lSet.dataset; i++)
			{
				Mamdani_Propagate (i);
				for (int j = 0; j < JOutput; j++)
					System.Console.WriteLine ("test pattern : x : " + lSet.output [i,j] + " output : " + oUnit[j].Output + " selisih : " + (lSet.output[i,j] -
						oUnit[j].Output));
			}
		}
		#endregion

		#endregion

		#region Train Mamdani
		/// <summary>
		/// Needs addLearningSet and addProperties first. Partitions are rebuilt from the data
		/// ranges, so any earlier set parameters are discarded. Rules are built only after the
		/// partitions exist, then training runs, then the test printout.
		/// </summary>
		public void Train()
		{
			if (this.lSet.input.Length <= 0 || this.lSet.output.Length <= 0)
				throw new System.IndexOutOfRangeException ("tidak ada input atau output pattern");
			for (int i = 0; i < JInput; i++)
			{
				this.iUnit[i].InProp.Create_LingVar (LSet.input, i);
			}			
			
			for (int i = 0; i < JOutput; i++)
			{
				this.oUnit[i].OutProp.Create_LingVar (LSet.output, i);
			}
			Create_Mamdani_Rule ();		
			
			Nefprox_Training();
			Mamdani_Test_Pattern();					
		}
		#endregion

		#region Compute & generate Output by Mamdani
		/// <summary>
		/// Defuzzifies each output unit and collects the results into a new array.
		/// </summary>
		double[] Compute_Mamadani_Output ()
		{
			double[] a = new double[JOutput];
			for (int j = 0; j < JOutput; j++)
			{
				oUnit[j].Defuzz ();
				a[j] = oUnit[j].Output;
			}
			return a;
		}
		/// <summary>
		/// Runs the same inference steps as Mamdani_Propagate but computes no error, so it fits any
		/// input vector. It overwrites the memberships left by training, and an input shorter than
		/// JInput throws.
		/// </summary>
		public double [] Generate_Output (double[] input)
		{
			for (int i = 0; i < JInput; i++)
			{
				iUnit[i].Input = input[i];
				iUnit[i].InProp.Compute_Pattern_Membership (input, i);
			}
			Reset_Mamdani_Output ();

			//menghitung firing rule dan output dan level output
			Compute_Mamdani_RuleFulFillment ();
			
			//return double nilai output (defuzzyfication)
			return Compute_Mamadani_Output();
		}
		#endregion
		#endregion
		/// <summary>
		/// main
		/// </summary>
		/// <param name="args"></param>
		public static void Main(string[] args)
		{
			//selalu inisialisasi input vektor dahulu
			double[,] inputs = 
				{{0.947869, 1.065921, 1.135167, 1.139256},
				 {0.944657, 1.100647, 1.129238, 1.145032}};
			
			//membuat target training jika ada vektor tambahan dapat di tambahkan
			double[,] targets = 
				{{ 1.051655 },
				 { 1.004876 }};			
			
			//inisialisasi network
			NefProx net = new NefProx (4,1);
			
			//inisialisasi training
			net.addLearningSet (inputs, targets);
			
			// The constructor has already sized iUnit and oUnit; here every input and the single
			// output get seven triangular sets before Train.
			FuzzyPartition[] prop = new FuzzyPartition [net.JInput];
			FuzzyPartition[] propout = new FuzzyPartition [1];
			for (int i = 0; i < net.JInput; i++)
				prop[i] = new FuzzyPartition (7, FuzzyPartition.FuzzyForm.Triangle);
			propout[0] = new FuzzyPartition (7, FuzzyPartition.FuzzyForm.Triangle);

			net.addProperties (prop, propout);
			net.Train ();
			
			System.Console.WriteLine ();
			System.Console.WriteLine ("generate output memakai input pattern pertama");
			// These equal the two training rows, so the printed outputs can be compared with the
			// targets 1.051655 and 1.004876.
			double[] i1 = {0.947869, 1.065921, 1.135167, 1.139256};
			double[] i2 = {0.944657, 1.100647, 1.129238, 1.145032};
			//one pattern generating	
			double[] outputs1 = net.Generate_Output (i1);
			double[] outputs2 = net.Generate_Output (i2);
			System.Console.WriteLine ("hasil output " + outputs1[0]);
			System.Console.WriteLine ("generate output memakai input pattern kedua");
			System.Console.WriteLine ("hasil output " + outputs2[0]);
			System.Console.WriteLine ();

			System.Console.WriteLine ("input partition");
			for (int i = 0; i < net.JInput; i++)
			{
				System.Console.WriteLine ("x" + i);
				for (int j = 0; j < net.iUnit[i].InProp.JLing; j++)
				{
					System.Console.Write ("a :" + net.iUnit[i].InProp.fuzzySet[j].a);
					System.Console.Write (" b :" + net.iUnit[i].InProp.fuzzySet[j].b);
					System.Console.Write (" c :" + net.iUnit[i].InProp.fuzzySet[j].c);
					System.Console.Write (" d :" + net.iUnit[i].InProp.fuzzySet[j].d);
					System.Console.Write (" ls :" + net.iUnit[i].InProp.fuzzySet[j].ls);
					System.Console.Write (" rs :" + net.iUnit[i].InProp.fuzzySet[j].rs);
					System.Console.WriteLine ();
				}
			}

			System.Console.WriteLine ("output partition");
			for (int i = 0; i < net.JOutput; i++)
			{
				System.Console.WriteLine ("y" + i);
				for (int j = 0; j < net.oUnit[i].OutProp.JLing; j++)
				{
					System.Console.Write ("a :" + net.oUnit[i].OutProp.fuzzySet[j].a);
					System.Console.Write (" b :" + net.oUnit[i].OutProp.fuzzySet[j].b);
					System.Console.Write (" c :" + net.oUnit[i].OutProp.fuzzySet[j].c);
					System.Console.Write (" d :" + net.oUnit[i].OutProp.fuzzySet[j].d);
					System.Console.Write (" ls :" + net.oUnit[i].OutProp.fuzzySet[j].ls);
					System.Console.Write (" rs :" + net.oUnit[i].OutProp.fuzzySet[j].rs);
					System.Console.WriteLine ();
				}
			}

			// Partition numbers are printed zero-based, and the variable names are printed from x1
			// and y1.
			System.Console.WriteLine ("Rule yang terbentuk");
			int cv = 1;
			foreach (uRule Rule in net.RuleBase)
			{
				System.Console.WriteLine ("Rule ke " + cv);
				System.Console.Write ("if ");
				for (int j = 0; j < net.JInput; j++)
				{
					System.Console.Write (" x" + (j + 1) + " is part" + Rule.antecedent[j]);
					if (j < net.JInput - 1) System.Console.Write (" and ");
				}
				System.Console.Write (" then "); for (int j = 0; j < net.JOutput; j++)
				{
					System.Console.Write (" y" + (j + 1) + " is part" + Rule.conclusion[j]);
					if (j < net.JOutput - 1) System.Console.Write (" and ");
				}

				System.Console.WriteLine ();
				cv++;
			}
		}
	}

	#region uInput
	/// <summary>
	/// Pairs an input variable's last raw value with the partition that holds its fuzzy sets.
	/// </summary>
	class uInput
	{
		private double input;
		//referring to Fuzzy Set
		private FuzzyPartition inputProp;

		public uInput (FuzzyPartition i)
		{
			InProp = i;
		}

		//access to Attribute
		public double Input
		{
			get{return input;}
			set{input = value;}
		}
		public FuzzyPartition InProp
		{
			get{return inputProp;}
			set{inputProp = value;}
		}
	}
	#endregion

	#region Learning Set
	/// <summary>
	/// Menyimpan training data dari input output
	/// </summary>
	partial class LearningSet
	{
		/// <summary>
		/// PatternPats has one row per pattern and one column per input and output together;
		/// PatternMean and PatternStdDev have one slot per column.
		/// </summary>
		public int dataset;					//jumlah data set
		public double[,] input;				//inputs
		public double[,] output;			//outputs
		public double[,] PatternPats;		//menyimpan pat setelah dilakukan normalisasi
		public double[] PatternMean;		//menyimpan mean setelah dilakukan normalisasi
		public double[] PatternStdDev;		//menyimpan standart deviasi setelah dilakukan normalisasi

		public LearningSet (int jInput, int jOutput, int dataSet)
		{
			int j = jInput + jOutput;
			input = new double [dataSet, jInput];
			output = new double [dataSet, jOutput];
			PatternPats = new double [dataSet, j];
			PatternMean = new double [j];
			PatternStdDev = new double [j];
			dataset = dataSet;
		}
	}
	#endregion

	#region FuzzyPartition
	partial class FuzzyPartition
	{
		private FuzzyForm form = FuzzyForm.Triangle;
		private int jLing;
		/// <summary>
		/// Starts true, and while true, Adapt_LingVar clamps each set's parameters between those of
		/// its neighbours so sets cannot pass each other.
		/// </summary>
		private bool noPass = true;
		private bool asym = true;
		private double lower;
		private double upper;
		private double gaus;

		public FuzzySet[] fuzzySet;
		public string[] lingString;		
		/// <summary>
		/// Creates jLing empty FuzzySet objects whose parameters stay zero until Create_LingVar
		/// runs.
		/// </summary>
		public FuzzyPartition (int jLing, FuzzyForm form)
		{
			Form = form;
			JLing = jLing;
			fuzzySet = new FuzzySet [jLing];
			lingString = new string [jLing];
			for (int i = 0; i < jLing; i++)
				fuzzySet [i] = new FuzzySet ();
		}

		/// <summary>
		/// Only triangles keep the stored flag; other forms always read false and store false.
		/// </summary>
		public bool Asym
		{
			get 
			{
				if (Form == FuzzyForm.Triangle) return asym; 
				else return false;
			}
			set
			{
				if (Form == FuzzyForm.Triangle) this.asym = value; 
				else this.asym = false;
			}
		}

		/// <summary>
		/// Jumlah linguistik partisi
		/// </summary>
		public int JLing
		{
			get{return jLing;}
			set{jLing = value;}
		}

		/// <summary>
		/// Bentuk fuzzy yang digunakan
		/// </summary>
		public FuzzyForm Form
		{
			get{return form;}
			set{form = value;}
		}
		
		/// <summary>
		/// Batas bawah dari variabel
		/// </summary>
		public double Lower
		{
			get{return lower;}
		}
		/// <summary>
		/// Batas atas dari variabel
		/// </summary>
		public double Upper
		{
			get{return upper;}
		}

		/// <summary>
		/// For Gaussians, copies the value into every set's gf; for other forms, setting it does
		/// nothing and reading it returns 0.
		/// </summary>
		public double GF
		{
			get{if (Form == FuzzyForm.Gaussian) return gaus; else return 0;}
			set 
			{
				if (Form == FuzzyForm.Gaussian)
				{
					gaus = value;
					for (int i = 0; i < this.JLing; i++)
						this.fuzzySet[i].gf = value;
				}
			}
		}
		/// <summary>
		/// Mencari nilai upper dan lower dari variable input yg ada
		/// </summary>
		/// <param name="pattern">Variable input</param>
		private void getLowerUpper (double[] pattern)
		{
			// Find upper and lower bounds
			double lower = pattern[0], upper = pattern[0];
			// Scans one column for its minimum and maximum; for column 0 of Main's inputs this
			// gives 0.944657 and 0.947869.
			for (int i = 1; i < pattern.Length; i++)
			{
				double p = pattern[i];
				if (p > upper) upper = p;
				if (p < lower) lower = p;
			}
			this.upper = upper;
			this.lower = lower;
		}

		/// <summary>
		///  Create the fuzzy partitions by uniformly partitioning the range
		/// </summary>
		public void Create_LingVar (double[,] pattern, int index)
		{
			getLowerUpper (CopyArray (pattern, index));			
			MakePartition();
		}
		/// <summary>
		/// Spreads JLing sets evenly over [Lower, Upper]. For triangles, delta = range/(JLing + 1);
		/// with Main's targets (range 0.046779) and 7 sets, delta ≈ 0.0058474. The first set is
		/// then a = 1.004876, b ≈ 1.010723, c ≈ 1.016571. Each next set starts at the previous
		/// set's peak, so the last c reaches Upper.
		/// </summary>
		private void MakePartition ()
		{	
			double delta = Upper - Lower;
			double current = 0;
			
			// Uniformly partition the range
			switch (Form)
			{
				case FuzzyForm.Triangle:
					delta /= JLing + 1;
					break;
				case FuzzyForm.Trapezoid:
					delta /= 2 * JLing - 1;
					break;
				case FuzzyForm.Gaussian:
					// Gaussian centres sit at Lower + i·delta with width delta, so the first
					// centre is at Lower and the last at Upper.
					delta /= JLing - 1;
					break;
			}
			
			current = Lower;
			// Set triangle fuzzy sets
			for (int i = 0; i < JLing; i++)
			{
				fuzzySet[i].MF = 0;
				switch (Form)
				{
					case FuzzyForm.Triangle:					
						fuzzySet[i].a = current;
						fuzzySet[i].b = current + delta;
						fuzzySet[i].c = current + 2 * delta;
						fuzzySet[i].d = 0;
						// Marks the outer sets; MF_Degree gives them full membership beyond their
						// peak, and Adapt_LingVar keeps their outer edge or centre fixed.
						fuzzySet[i].ls = i == 0;
						fuzzySet[i].rs = i == JLing - 1;
						current = fuzzySet[i].b;
						break;
					case FuzzyForm.Trapezoid:
						fuzzySet[i].a = current;
						if (i == 0)
						{
							fuzzySet[i].b = current;
							fuzzySet[i].c = current + delta;
							fuzzySet[i].d = current + 2 * delta;
							
						}
						else
						{
							fuzzySet[i].b = current + delta;
							fuzzySet[i].c = current + 2 * delta;
							fuzzySet[i].d = current + 3 * delta;
						}
						fuzzySet[i].ls = i == 0;
						fuzzySet[i].rs = i == JLing - 1;
						// The last trapezoid ends flat at c.
						if (i == JLing - 1) fuzzySet[i].d = fuzzySet[i].c;
						current = fuzzySet[i].c;
						break;
					case FuzzyForm.Gaussian:
						fuzzySet[i].a = delta;
						fuzzySet[i].b = current;
						fuzzySet[i].c = 0;
						fuzzySet[i].d = 0;
						fuzzySet[i].ls = i == 0;
						fuzzySet[i].rs = i == JLing - 1;
						current += delta;
						break;
				}
			}
		}
		/// <summary>
		/// Evaluates every set at the index-th value of the pattern and stores the results in the
		/// sets' MF fields.
		/// </summary>
		public void Compute_Pattern_Membership (double[] inPattern, int index)
		{
			for (int i = 0; i < JLing; i++)
				fuzzySet[i].MF = fuzzySet[i].MF_Degree (inPattern[index], Form);
		}
		/// <summary>
		/// Returns the set with the highest membership; on ties the first one wins, and if all
		/// memberships are zero it throws.
		/// </summary>
		public int Find_Best_Pattern ()
		{
			double val = 0;
			int index = -1;
			for (int i = 0; i < JLing; i++)
			{
				if (val < fuzzySet[i].MF)
				{
					val = fuzzySet[i].MF;
					index = i;
				}
			}
			if (index < 0) throw new System.IndexOutOfRangeException ("partisi tidak ada");
			return index;
		}

		public void Reset_Delta ()
		{
			for (int i = 0; i < JLing; i++)
			{
				fuzzySet[i].D_a = 0;
				fuzzySet[i].D_b = 0;
				fuzzySet[i].D_c = 0;
				fuzzySet[i].D_d = 0;
			}
		}

		public void Reset_MF ()
		{
			for (int i = 0; i < JLing; i++)
				fuzzySet[i].MF = 0;
		}

		/// <summary>
		/// Averages the deltas by norm and forms trial values, then rejects or clamps moves by
		/// form. Sets are processed left to right, so a neighbour check against set i − 1 uses its
		/// already-updated values, while set i + 1 is still unchanged.
		/// </summary>
		public void Adapt_LingVar (int norm)
		{

			for (int i = 0; i < JLing; i++)
			{
				fuzzySet[i].D_a /= norm;
				fuzzySet[i].D_b /= norm;
				fuzzySet[i].D_c /= norm;
				fuzzySet[i].D_d /= norm;

				double temp_a = fuzzySet[i].a + fuzzySet[i].D_a;
				double temp_b = fuzzySet[i].b + fuzzySet[i].D_b;
				double temp_c = fuzzySet[i].c + fuzzySet[i].D_c;
				double temp_d = fuzzySet[i].d + fuzzySet[i].D_d;

				switch (Form)
				{
					case FuzzyForm.Triangle:
						//Keeping orientation fuzzy set to learning set
						if (temp_a < Lower || temp_a >= temp_b || fuzzySet[i].ls)
						{
							fuzzySet[i].D_a = 0;
							temp_a = fuzzySet[i].a;
						}

						if (temp_c > Upper || temp_c <= temp_b || fuzzySet[i].rs)
						{
							fuzzySet[i].D_c = 0;
							temp_c = fuzzySet[i].c;
						}
						
						// If either edge ended on the wrong side of the new peak, the peak move is
						// rejected instead.
						if (temp_a >= temp_b || temp_c <= temp_b)
						{
							fuzzySet[i].D_b = 0;
							temp_b = fuzzySet[i].b;
						}

						// Check if fuzzy sets can pass each other
						if (noPass && i > 0)		//exclude index[0]
						{
							// Pulls any parameter that would fall below the left neighbour's back
							// to that neighbour's value.
							if (temp_a < fuzzySet[i - 1].a)
							{
								fuzzySet[i].D_a = fuzzySet[i - 1].a - fuzzySet[i].a;
								temp_a = fuzzySet[i].a + fuzzySet[i].D_a;
							}
							if (temp_b < fuzzySet[i - 1].b)
							{
								fuzzySet[i].D_b = fuzzySet[i - 1].b - fuzzySet[i].b;
								temp_b = fuzzySet[i].b + fuzzySet[i].D_b;
							}
							if (temp_c < fuzzySet[i - 1].c)
							{
								fuzzySet[i].D_c = fuzzySet[i - 1].c - fuzzySet[i].c;
								temp_c = fuzzySet[i].c + fuzzySet[i].D_c;
							}
						}
					
						if (noPass && i < JLing - 1)
						{						
							if (temp_a > fuzzySet[i + 1].a)
							{
								fuzzySet[i].D_a = fuzzySet[i + 1].a - fuzzySet[i].a;
								temp_a = fuzzySet[i].a + fuzzySet[i].D_a;
							}
							if (temp_b > fuzzySet[i + 1].b)
							{
								fuzzySet[i].D_b = fuzzySet[i + 1].b - fuzzySet[i].b;
								temp_b = fuzzySet[i].b + fuzzySet[i].D_b;
							}
							if (temp_c > fuzzySet[i + 1].c)
							{
								fuzzySet[i].D_c = fuzzySet[i + 1].c - fuzzySet[i].c;
								temp_c = fuzzySet[i].c + fuzzySet[i].D_c;
							}
						}
						break;
					case FuzzyForm.Trapezoid:
						break;
					case FuzzyForm.Gaussian:
						// Zeroes the width delta when the new width would be non-positive or wider
						// than the whole range.
						if (temp_a <= 0) fuzzySet[i].D_a = 0;
						if (temp_a > Upper - Lower) fuzzySet[i].D_a = 0;
						
						// The centres of the edge sets never move.
						if (fuzzySet[i].ls || fuzzySet[i].rs)
						{
							fuzzySet[i].D_b = 0;
							temp_b = fuzzySet[i].b;
						}

						if (noPass && i > 0 && temp_b < fuzzySet[i - 1].b)
						{
							fuzzySet[i].D_b = fuzzySet[i - 1].b - fuzzySet[i].b;
						}
						if (noPass && i < jLing - 1 && temp_b > fuzzySet[i + 1].b)
						{
							fuzzySet[i].D_b = fuzzySet[i + 1].b - fuzzySet[i].b;				
						}
						break;
				}
				// Apply changes
				fuzzySet[i].a += fuzzySet[i].D_a;
				fuzzySet[i].b += fuzzySet[i].D_b;
				fuzzySet[i].c += fuzzySet[i].D_c;
				fuzzySet[i].d += fuzzySet[i].D_d;
			}
		}
		public enum FuzzyForm
		{
			//bentuk kurva segitiga
			Triangle = 0,
			
			//bentuk kurva trapezoid
			Trapezoid = 1,
			
			//bentuk kurva gaussian
			Gaussian = 2
		}
	}

	#region FuzzySet

	/// <summary>
	/// Fuzzy set representing the fuzzy membership of a linguistic particle
	/// </summary>
	class FuzzySet
	{
		/// <summary>
		/// Each set stores its parameters, the deltas accumulated by training and its last computed
		/// membership.
		/// </summary>
		public bool ls, rs;			//ls = left skew, rs = right skew
		public double gf;			//gaussian function
		/// <summary>
		/// Triangles use a as the left foot, b as the peak and c as the right foot. Trapezoids have
		/// a plateau from b to c. Gaussians use a as the width and b as the centre.
		/// </summary>
		public double a, b, c, d;	//dari b ke a = bawah, b ke c = atas, c ke d = bawah
		double d_a, d_b, d_c, d_d;  // delta di pinggiran a-b-c-d
		double mf;					//membership fuction
		
		#region Properties
		public double D_a
		{
			get{return d_a;}
			set{d_a = value;}
		}
		public double D_b
		{
			get{return d_b;}
			set{d_b = value;}
		}
		public double D_c
		{
			get{return d_c;}
			set{d_c = value;}
		}
		public double D_d
		{
			get{return d_d;}
			set{d_d = value;}
		}
		public double MF
		{
			get{return this.mf;}
			set{this.mf = value;}
		}
		#endregion
		
		#region Constructor
		public FuzzySet ()
		{
		}
		#endregion

		/// <summary>
		/// Compute the derajat memebership
		/// </summary>
		/// <param name="x">fuzzy particle</param>
		/// <param name="form">bentuk dari fuzzy yang dipakai</param>
		/// <returns></returns>
		public double MF_Degree (double x, FuzzyPartition.FuzzyForm form)
		{
			// For a triangle with a = 1.0, b = 1.01 and c = 1.02, x = 1.005 gives 0.5. For a
			// Gaussian, gf stays 0 unless GF was set, and then ex is 0 and y is 1.
			double y = 0;
			switch (form)
			{
				case FuzzyPartition.FuzzyForm.Triangle:
					if ((x < b && ls) || (x > b && rs))
						y = 1;
					else
					{
						if (x > a && x <= b)
							y = ((x - a) / (b - a));
						else if (x > b && x < c)
							y = ((c - x) / (c - b));
						else 
							y = 0;
					}
					break;
				case FuzzyPartition.FuzzyForm.Trapezoid:
					if ((x < b && ls) || (x > c && rs) || (x >= b && x <= c))
						y = 1;
					else
					{
						if (x >= c && x < d)
							y = (d-x)/(d-c);
						else
							if (x < b && x > a)
							y = (x - a) / (b - a);
						else y = 0;
					}
					break;
				case FuzzyPartition.FuzzyForm.Gaussian:
					if ((x < b && ls) || (x > b && rs))
						y = 1;
					else
					{
						double ex = gf * (b - x) / a;
						y = Math.Exp(-Math.Pow(ex, 2));
					}
					break;
			}
			return y;
		}
	}
	#endregion
	#endregion

	#region Inferencing
	/// <summary>
	/// antecedent holds one partition index per input, with a negative value skipping that input;
	/// conclusion holds one index per output. MF and Error are overwritten on each pattern.
	/// </summary>
	class uRule
	{
		private double mf;			//degree of membership
		private double error;

		public int[] imaxs;
		public int[] omaxs;
		public int[] antecedent;
		public int[] conclusion;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="jInput">Jumlah Partisi Input</param>
		/// <param name="jOutput">jumlah Partisi Output</param>
		public uRule (int jInput, int jOutput)
		{
			antecedent = new int [jInput];
			conclusion = new int [jOutput];
			imaxs = new int [jInput]; 
			omaxs = new int [jOutput]; 
		}

		public double MF
		{
			get{return mf;}
			set{mf = value;}
		}
		public double Error
		{
			get{return error;}
			set{error = value;}
		}

		/// <summary>
		/// min or product function (t-norm operator)
		/// </summary>
		/// <param name="x">value</param>
		/// <param name="y">value</param>
		/// <param name="min">FuzzyAND == true > minimum operator</param>
		/// <returns>Nilai TNorm</returns>
		public static double Compute_TNorm (double x, double y, bool min)
		{
			// Returns min(x, y) or the product x·y; assigning to x changes only the local copy.
			return min ? (x < y ? x : y) : (x *= y);
		}
	}

	#endregion
}
