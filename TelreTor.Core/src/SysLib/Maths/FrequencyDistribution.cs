/*
 * Computes descriptive statistics and a grouped frequency table for the decimal samples of an
 * owning StatisticModel. BuildIntervals drives the work: it copies the samples, sorts one copy,
 * and runs a fixed chain of private steps that fill the shared Characteristics, the interval list,
 * the mode list and the standard score list. Later steps read values that earlier steps stored in
 * Characteristics, so the call order in BuildIntervals matters. TableParameters supplies the
 * interval width, the bound margin and the rounding places used throughout. The nested result
 * classes have internal setters, so outside the assembly they can only be read.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace SysLib.Maths
{
    /// <summary>
    /// Holds the results of the last build only: each BuildIntervals call empties the interval,
    /// mode and score lists and refills them, while Characteristics is overwritten field by field.
    /// </summary>
    public class FrequencyDistribution
    {        
        /// <summary>
        /// Set by the owning StatisticModel through SetModel; while it is null, BuildIntervals
        /// returns without computing anything.
        /// </summary>
        StatisticModel _model=null;
        List<TableInterval> _intervals = new List<TableInterval>();
        List<TableMode> _modes = new List<TableMode>();
        /// <summary>
        /// One comparer instance, reused by every FindModes call to sort distinct values by
        /// ascending occurrence count.
        /// </summary>
        TableModeComparer _modeComparer = new TableModeComparer();
        TableParameters _parameters = new TableParameters();
        TableCharacteristics _characteristics = new TableCharacteristics();
        /// <summary>
        /// One entry per sample, in the collection's own order rather than sorted order, refilled
        /// by BuildStandardScores.
        /// </summary>
        List<TableZScore> _scores =new List<TableZScore>();

        public FrequencyDistribution()
        {
        }

        /// <summary>
        /// The lists are set to null after clearing, which is why Clear, FindModes and
        /// BuildStandardScores test the fields for null before using them.
        /// </summary>
        ~FrequencyDistribution()
        {
            Clear();

            _scores = null;
            _modes = null;
            _intervals = null;
        }



        /// <summary>
        /// Called by StatisticModel with itself when it is constructed and with null from its
        /// finalizer.
        /// </summary>
        protected internal void SetModel(StatisticModel model)
        {
            _model = model;
        }


        /// <summary>
        /// Gets the parameters specification setting.
        /// </summary>
        [System.ComponentModel.Category("Statistics")]
        [System.ComponentModel.Description("Access Frequency Distribution Parameters.")]
        public TableParameters Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Gets statistic characteristics value.
        /// </summary>
        [System.ComponentModel.Category("Statistics")]
        [System.ComponentModel.Description("Access Frequency Distribution Characteristics.")]
        public TableCharacteristics Characteristics
        {
            get
            {
                return _characteristics;
            }
        }

        /// <summary>
        /// Gets the intervals in frequency distribution table. 
        /// </summary>
        [System.ComponentModel.Category("Statistics")]
        [System.ComponentModel.Description("Access Frequency Distribution Intervals.")]
        public List<TableInterval> Intervals
        {
            get { return _intervals; }
        }

        /// <summary>
        /// Gets list of modes in frequency distribution table. 
        /// </summary>
        [System.ComponentModel.Category("Statistics")]
        [System.ComponentModel.Description("Access Frequency Distribution Modes.")]
        public List<TableMode> Modes
        {
            get
            {
                return _modes;
            }
        }

        /// <summary>
        /// Gets list of standard scores in frequency distribution table.
        /// </summary>
        [System.ComponentModel.Category("Statistics")]
        [System.ComponentModel.Description("Access standard score list.")]
        public List<TableZScore> Scores
        {
            get
            {
                return _scores;
            }
        }
           
        
        /// <summary>
        /// Expects samples already sorted ascending, because the median is read from the middle
        /// positions; minimum, maximum and sum come from a full scan. Null or empty input resets
        /// every characteristic instead.
        /// </summary>
        private void FindMinMax(decimal[]samples)
        {
            if (samples == null || samples.Length == 0)
            {
                this.Characteristics.Reset();
                return;
            }

            // Starting at the opposite extremes guarantees the first sample replaces both bounds,
            // whatever its sign.
            decimal min = decimal.MaxValue;
            decimal max = decimal.MinValue;
            decimal sum = 0.0M;
            decimal median = 0.0M;
            decimal avg;

            uint count = (uint)samples.Length;
            // Example: sorted [1,2,3,4] has count 4, mid 2, so the median is (2+3)/2 = 2.5; sorted
            // [1,2,3] has mid 1 and takes the element 2 directly.
            if (count % 2 == 0)
            {
                int mid = Convert.ToInt32(count / 2);
                int mid_minus1 = mid - 1;

                median = Convert.ToDecimal((samples[mid_minus1] + samples[mid]) / 2.0M);
            }
            else
            {
                int mid = Convert.ToInt32(count / 2);
                median = samples[mid];
            }

            foreach(decimal d in samples)
            {
                if (d < min ) min = d;
                if (d > max ) max = d;
                sum += d;
            }

            // The mean is rounded to Parameters.Decimals before the deviation pass, so mean
            // deviation and standard deviation are measured from the rounded mean.
            avg =Math.Round( Convert.ToDecimal(sum / (decimal)count),Parameters.Decimals);

            decimal abssum = 0.0M;
            decimal powsum = 0.0M;
           
            // Example: [2,4,4,4,5,5,7,9] has mean 5; absolute deviations 3,1,1,1,0,0,2,4 sum to
            // 12, giving mean deviation 1.5; squared deviations sum to 32, so 32/8 = 4 and the
            // standard deviation is 2.
            foreach (decimal d in samples)
            {
                if (avg > d) abssum += avg - d;
                else abssum += d - avg;

                powsum += (d - avg) * (d - avg);
            }

            decimal md = Convert.ToDecimal(abssum / (decimal)count);
            // Population standard deviation, dividing by count rather than count-1; the square
            // root goes through double and back to decimal.
            decimal sd = Convert.ToDecimal(Math.Sqrt(Convert.ToDouble(powsum / (decimal)count)));


            Characteristics.Maximum = max;
            Characteristics.Minimum = min;
            Characteristics.Average = avg;
            Characteristics.MeanDeviation =Math.Round (md,Parameters.Decimals) ;
            Characteristics.StandardDeviation=Math.Round (sd,Parameters.Decimals);
            // Variance squares the unrounded standard deviation and then rounds; Sum, Maximum,
            // Minimum and Median are stored unrounded.
            Characteristics.Variance = Math.Round( sd*sd,Parameters.Decimals);
            Characteristics.Sum = sum;
            Characteristics.Count = count;
            Characteristics.Median = median;
        }


        /// <summary>
        /// Appends equal-width intervals starting at Characteristics.Minimum, so FindMinMax must
        /// run first; the list was already emptied by BuildIntervals.
        /// </summary>
        private void CreateIntervals(decimal[] samples)
        {
            if (samples == null || samples.Length == 0)
                return;
            
            decimal min = Characteristics.Minimum;          
            decimal max= Characteristics.Maximum;
            decimal range = max - min;
            decimal interval = Parameters.RangeInterval;
            uint count = 0;

            // Walks the interval start values, beginning at the minimum and advancing one width
            // per interval.
            decimal index=min;
            range=max -min;

            // Records the minimum as the first lower limit, readable afterwards through
            // Parameters.Custom1stLowerLimitValue.
            Parameters.InternalUpdateCustom1stLowerLimitValue(min);

            interval = Parameters.RangeInterval;

            if (range == 0.0M || Parameters.RangeInterval == 0.0M) count = 1;
            else
            {
                // Counts intervals until the next start would pass max. Example: min 2, max 7,
                // width 1 gives starts 2..7, so 6 intervals. A RangeInterval of zero gives a
                // single interval and never enters this loop; the setter only refuses negatives.
                while (min + Convert.ToDecimal(count) * Parameters.RangeInterval <= max)
                {
                    count++;
                }
            }

            TableInterval iter=null;

            // Example: width 5, margin 0.5 and start 10 give real bounds 9.5 to 14.5 and limit
            // bounds 10 to 14; with width 1 the limit bounds collapse to a single value, such as 2
            // to 2.
            for ( int i = 0; i < count; i++)
            {
                iter = new TableInterval();

                // lower and upper limit boundary
                iter.RealBound.Lower = index -Parameters.BoundMargin;
                iter.RealBound.Upper = index + Parameters.RangeInterval - Parameters.BoundMargin;

                // The limit lower bound equals the start value; the limit upper bound is the next
                // start minus twice the margin, so real bounds of neighbours touch while their
                // limit bounds leave a gap.
                iter.LimitBound.Lower = iter.RealBound.Lower + Parameters.BoundMargin ;
                iter.LimitBound.Upper = iter.RealBound.Upper - Parameters.BoundMargin ;

                iter.Frequency =0;

                Intervals.Add(iter);
                index += Parameters.RangeInterval;
            }
            
        }

        /// <summary>
        /// Counts each sample into the first interval that Find returns. A sample lying in no
        /// interval's LimitBound is counted nowhere, so the frequencies can sum to less than the
        /// sample count. Null or empty input clears all result lists.
        /// </summary>
        private void UpdateFrequencies(decimal[] samples)
        {
            if (samples == null || samples.Length == 0)
            {
                Clear();
                return;
            }

            foreach ( decimal s in samples )
            {
                TableInterval iter =Find(s);
                if (iter!=null)
                {
                    iter.Frequency += 1;
                }
            }
        }

        /// <summary>
        /// First pass builds running totals; second divides each frequency by the counted total
        /// accu rather than by the sample count. Example: frequencies 2,3,5 give accumulated 2,5,10
        /// and relative 0.2,0.3,0.5.
        /// </summary>
        private void UpdateAccumulateAndRelativeFrequencies()
        {
            uint accu = 0;

            foreach (TableInterval iter in Intervals)
            {
                accu += iter.Frequency;
                iter.AccumulateFrequency = accu;
                // Zeroed here so that relative frequencies stay 0 when no sample was counted and
                // the second pass is skipped.
                iter.RelativeFrequency = 0.0M;
            }

            if (accu > 0 )
            {           
                decimal relative ;
                foreach (TableInterval iter in Intervals)
                {
                    relative = Convert.ToDecimal((decimal)iter.Frequency / (decimal)accu);
                    iter.RelativeFrequency =Math.Round( relative,Parameters.Decimals);
                }
            }

        }


        /// <summary>
        /// Collects every value that occurs most often, but only when that highest count is above
        /// 1; otherwise the mode list stays empty.
        /// </summary>
        private void FindModes(decimal[] samples)
        {
            if (_modes != null) _modes.Clear();

            if (samples == null || samples.Length == 0)
            {               
                return;
            }


            // Holds one TableMode per distinct value with its occurrence count.
            List<TableMode> list = new List<TableMode>();

            // A single probe object reused for every lookup; IndexOf matches through
            // TableMode.Equals, which compares only Value, so the probe's count does not matter.
            TableMode newMode = new TableMode();

            TableMode found;

            foreach (decimal x in samples)
            {
                newMode.Value = x;
                int indexFound = list.IndexOf(newMode);
                if (indexFound == -1)
                {
                    found = new TableMode();
                    found.Value = x;
                    list.Add(found);
                }
                else
                {
                    found = list[indexFound];
                }

                // Runs for a newly added entry as well as for a found one, so a value seen once
                // ends with Count 1.
                found.Count += 1;
            }


            // Ascending by count; List.Sort is not stable, so entries with equal counts can come
            // out in any order.
            list.Sort(_modeComparer);

            int left;
            decimal maxCount;
            left = list.Count - 1;

            // The list cannot be empty here because samples was not, and its last entry carries
            // the highest count.
            maxCount = list[left].Count;

            // Walks down from the top while entries share the highest count. Example: [1,2,2,3,3]
            // gives counts 1, 2, 2, so 2 and 3 are modes and 1 is not; [1,2,3] has highest count 1
            // and yields no modes.
            for (; maxCount > 1 && left >= 0; left--)
            {
                found = list[left];
                if (found.Count < maxCount) break;

                Modes.Add(found);
            }

            // Reverses the downward walk so the modes follow the order of the sorted list.
            Modes.Reverse(); 

        }
        
        /// <summary>
        /// Takes the three quartile cut points and derives the quartile deviation from them.
        /// Example: sorted 1 to 7 gives Q1 2 and Q3 6, so the deviation is (6-2)/2 = 2.
        /// </summary>
        private void CalcQuartiles(decimal[] samples)
        {           
            decimal[] qu = CalcNthSection(samples, 4);

            Characteristics.Quartiles = qu;

            if (qu != null && qu.Length == 3)
            {
                decimal q1 = qu[0];
                decimal q2 = qu[1];
                decimal q3 = qu[2];
                
                Characteristics.QuartileDeviation = Math.Round(Convert.ToDecimal((q3 - q1) / 2.0M), Parameters.Decimals) ;
                return;
            }

            // Reached only for null or empty samples, where the quartiles are null as well.
            Characteristics.QuartileDeviation = 0.0M;

        }

        private void CalcDeciles(decimal[] samples)
        {
            // Nine cut points for deciles; percentiles below use ninety-nine.
            decimal[] sec = CalcNthSection(samples, 10);
            Characteristics.Deciles = sec;
        }

        private void CalcPercentiles(decimal[] samples)
        {
            decimal[] per = CalcNthSection(samples, 100);
            Characteristics.Percentiles = per;
        }

               
        /// <summary>
        /// Returns the noOfSection-1 cut points of sorted samples, at 1-based position
        /// i*(n+1)/noOfSection, interpolating linearly between neighbours when the position is
        /// fractional; positions before the first or past the last element give that element.
        /// Example: n 7, quartiles give positions 2, 4, 6, all exact. Returns null for empty
        /// input.
        /// </summary>
        private decimal[] CalcNthSection(decimal[] samples,uint noOfSection )
        {
            decimal[] results =null;


            if (samples == null || samples.Length == 0)
            {

                return results;
            }
         
            int numTotal =samples.Length;

            // One slot per cut point; the callers pass 4, 10 or 100.
            results = new decimal[noOfSection - 1];

            for (int i = 1; i <= noOfSection-1; i++)
            {
                decimal pos = Convert.ToDecimal((decimal)i * (decimal)(numTotal+1) / (decimal)noOfSection);
                // For 1 <= i <= noOfSection-1 the position lies strictly between 0 and n+1, so an
                // integer position is between 1 and n and index pos-1 is always in range. Exact
                // positions are stored unrounded.
                if (pos == Math.Ceiling(pos))
                {
                    results[i - 1] = samples[Convert.ToInt32(pos)-1] ;
                }
                else
                {
                    decimal data1=0.0M;
                    decimal data2=0.0M;                    

                    // Example: [10,20,30,40] first quartile gives pos 1.25, idxC 2, idx1 1, idx2
                    // 0, so data1 20, data2 10.
                    int idxC = Convert.ToInt32( Math.Ceiling(pos) );
                    
                    decimal idx1= idxC-1;
                    decimal idx2 = idx1 - 1;                    

                    // A position before the first sample gives the first sample, and one past
                    // the last gives the last (one sample is both): both indexes are the same, so
                    // the difference is 0 and nothing is extrapolated.
                    if (idx1 <= 0)
                    {
                        idx1 = 0;
                        idx2 = idx1;
                    }
                    else if (idx1 >= numTotal)
                    {
                        idx1 = numTotal - 1;
                        idx2 = idx1;
                    }

                    data1 = samples[Convert.ToInt32(idx1)];
                    data2 = samples[Convert.ToInt32(idx2)];

                    decimal interp = data1 - data2;
                    decimal val;

                    // Adds the fractional part of the position times the gap to the lower
                    // neighbour: 10 + 10 * (1.25 - 1) = 12.5 in that example.
                    val = data2 + interp * (pos - (decimal)(idxC - 1));

                    results[i - 1] = Math.Round(val, Parameters.Decimals);

                }
            
            }

            return results;
        }


        /// <summary>
        /// Relative dispersion measures built only from values already stored in Characteristics,
        /// so it must run after FindMinMax and CalcQuartiles; each coefficient becomes 0 when its
        /// denominator is zero.
        /// </summary>
        private void CalcCoefficients()
        {
            decimal min = Characteristics.Minimum;
            decimal max = Characteristics.Maximum;
            decimal meanDev = Characteristics.MeanDeviation;
            decimal mean = Characteristics.Average;
            decimal standardDev = Characteristics.StandardDeviation;

            decimal coeffRange;

            if (max + min != 0.0M)
            {
                // Example: minimum 2 and maximum 8 give (8-2)/(8+2) = 0.6.
                coeffRange =Math.Round( (max - min) / (max + min),Parameters.Decimals);
            }
            else
            {
                coeffRange = 0.0M;
            }
           
            decimal coeffQD=0.0M;

            if (Characteristics.Quartiles != null && Characteristics.Quartiles.Length == 3)
            {
                
                decimal minq = Characteristics.Quartiles[0];
                decimal maxq = Characteristics.Quartiles[2];

                if (minq + maxq != 0.0M)
                {
                    // Uses the first and third quartiles the same way the range coefficient uses
                    // minimum and maximum.
                    coeffQD=Math.Round( (maxq - minq) / (maxq + minq),Parameters.Decimals);
                }
                else
                {
                    coeffQD  = 0.0M;
                }
            }

            
            // Mean and standard deviation coefficients divide by the rounded mean; a zero mean
            // gives 0 for both.
            decimal coeffMD=mean != 0.0M ? Math.Round(meanDev / mean,Parameters.Decimals) : 0.0M;
            decimal coeffSD= mean != 0.0M ? Math.Round(standardDev / mean, Parameters.Decimals) : 0.0M;
            
            Characteristics.CoefficientOfRange = coeffRange;
            Characteristics.CoefficientOfQuartileDeviation = coeffQD;
            Characteristics.CoefficientOfMeanDeviation = coeffMD;
            Characteristics.CoefficientOfStandardDeviation = coeffSD;
        }


        /// <summary>
        /// Scores are computed from the unsorted copy, so the list matches the collection's order;
        /// GetStandardScore needs the average and standard deviation from FindMinMax.
        /// </summary>
        private void BuildStandardScores(decimal[] samples)
        {
            if (_scores != null) _scores.Clear();

            if (samples == null || samples.Length == 0)
            {              
                return;
            }

            TableZScore z;

            foreach (decimal val in samples)
            {
                z = new TableZScore();
                z.Value = val;
                z.Zscore = GetStandardScore(val);
                _scores.Add(z);
            }
        }


        /// <summary>
        /// For each interval, computes the z score of its LimitBound midpoint and the standard
        /// normal density at that z, exp(-z*z/2)/sqrt(2*pi); z 0 gives about 0.3989. The z value is
        /// rounded but y is not.
        /// </summary>
        private void CalcNormalCurvePositions()
        {
            if (Intervals == null || Intervals.Count <= 0) return;
           
            decimal y=0.0M;

            double sqrt2basepi = Math.Sqrt(2 * Math.PI);
            decimal zScore;
            double zs,powzs;

            foreach (TableInterval iter in Intervals)
            {
                zScore = GetStandardScore(iter.LimitBound.MidPoint);


                zs = Convert.ToDouble(zScore * zScore);
                powzs = -1.0 * zs / 2.0;
                y = Convert.ToDecimal(Math.Exp(powzs) / sqrt2basepi);
                iter.Zscore = zScore;
                iter.Y = y;
                
            }
        }

        /// <summary>
        /// Empties the three result lists; Characteristics and Parameters keep their values.
        /// </summary>
        public void Clear()
        {
            if (_intervals != null) _intervals.Clear();
            if (_modes != null) _modes.Clear();
            if (_scores != null) _scores.Clear();

        }

        /// <summary>
        /// Linear search returning the first interval whose LimitBound contains the value, or null
        /// when none does.
        /// </summary>
        public TableInterval Find(decimal value)
        {
            TableInterval found = null;
            found = _intervals.Find(delegate(TableInterval math)
            {
                return math.LimitBound.Contains(value);
            });
            
            return found;

        }

        /// <summary>
        /// Public entry point, reached through StatisticModel.Calculate; recomputes every result
        /// from the model's current samples.
        /// </summary>
        public void BuildIntervals()
        {
            Clear();
     
            // With no model or no samples the lists stay empty, but Characteristics keeps whatever
            // the last successful build stored.
            if (_model == null || _model.Samples.Count <= 0) return;
            

            decimal[] series = null;
            decimal[] tmp = null;

            series = _model.Samples.ToArray();
            tmp = new decimal[_model.Samples.Count];
            // The copy is taken before sorting, so tmp keeps the collection order for the standard
            // score list.
            Array.Copy(series, tmp, _model.Samples.Count);
          

            // Sorted order is required by the median in FindMinMax and by every CalcNthSection
            // call.
            Array.Sort(series);
            
            // Order matters: intervals need minimum and maximum, coefficients need the quartiles,
            // and standard scores and normal curve values need the average and standard deviation.
            FindMinMax(series);
            CreateIntervals(series);
            UpdateFrequencies(series);
            UpdateAccumulateAndRelativeFrequencies();

            FindModes(series);

            CalcQuartiles(series);
            CalcDeciles(series);
            CalcPercentiles(series);

            CalcCoefficients();
            BuildStandardScores(tmp);

            CalcNormalCurvePositions();
            
           
        }     

        

        /// <summary>
        /// Uses the average and standard deviation of the last build, rounding to
        /// Parameters.Decimals. Example: mean 5, deviation 2 and value 9 give z 2. A zero
        /// deviation, as when all samples are equal, gives 0 for every value.
        /// </summary>
        public decimal GetStandardScore(decimal value)
        {
            decimal mean = Characteristics.Average;
            decimal stdDev = Characteristics.StandardDeviation;
            decimal z;

            z = 0.0M;
            if (stdDev != 0.0M)
            {
                z = Math.Round((value - mean) / stdDev, Parameters.Decimals);
            }
            return z;
        }

        /// <summary>
        /// Gets the owner statistic model.
        /// </summary>
        [System.ComponentModel.Category("Statistics")]
        [System.ComponentModel.Description("Access samples collection.")]
        public StatisticModel Model
        {
            get { return _model; }
        }

                
        /// <summary>
        /// Statistic parameters specification class.
        /// </summary>
        public class TableParameters
        {            
            /// <summary>
            /// Zero keeps the default margin of 0.5; the setter caps the value at 6.
            /// </summary>
            uint _maxDigitAllow = 0;
            decimal _lowerValue = 0;
            /// <summary>
            /// Places passed to every Math.Round call in the distribution.
            /// </summary>
            int _roundDecimalPlaces = 3;// the decimal places to round
            
            decimal _rangeInterval = decimal.One; //1.0M;
            decimal _boundMargin = new decimal(5,0,0,false,1); // 0.5M;

             public TableParameters()
            {
            }

            ~TableParameters()
            {
            }

          


            /// <summary>
            /// Gets or sets the range's interval.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets or sets the range's interval.")]
            public decimal RangeInterval
            {
                get { return _rangeInterval; }
                // Negative widths are ignored without error; zero is accepted and makes
                // CreateIntervals build a single interval.
                set 
                {
                    if (value < 0.0M) return;
                    _rangeInterval = value; 
                }
            }

            
            /// <summary>
            /// Gets or sets bound margin.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets or sets bound margin.")]
            public decimal BoundMargin
            {
                get { return _boundMargin; }
                set 
                {

                    // Negative margins are ignored without error.
                    if (value < 0.0M) return;

                    if (_boundMargin != value)
                    {
                        _boundMargin = value;
                    }
                }
            }

            /// <summary>
            /// Negative values are ignored; Math.Round on decimal accepts 0 to 28 places, so a
            /// larger value makes the rounding steps of a build throw.
            /// </summary>
            public int Decimals
            {
                get { return _roundDecimalPlaces; }
                set
                {
                    if (_roundDecimalPlaces != value)
                    {
                        if (value < 0) 
                            return;
                        
                        _roundDecimalPlaces = value;
                    }
                }


            }

            /// <summary>
            /// Gets or sets maximum digit that allow for enter /// data.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets or sets maximum digit that allow for enter data.")]
            public uint MaximumDigitAllowForData
            {
                get { return _maxDigitAllow; }
                set
                {
                    // The margin is set on every assignment, also when the digit count is
                    // unchanged: callers zero BoundMargin first and then set the digits.
                    {
                        _maxDigitAllow = value;

                        if (_maxDigitAllow > 0)
                        {
                            if (_maxDigitAllow > 6)
                                _maxDigitAllow = 6;

                            // Builds "0.0", then d-1 zeros, then "5": d 1 gives 0.05, d 2 gives
                            // 0.005, so the margin is half the smallest unit of data with d
                            // decimal places. Invariant culture makes the dot parse as the decimal
                            // separator whatever the current culture.
                            string marg = "0.0";
                            for (int i = 0; i < _maxDigitAllow - 1; i++)
                            {
                                marg += "0";
                            }
                            marg += "5";

                            _boundMargin = Convert.ToDecimal(marg, System.Globalization.CultureInfo.InvariantCulture);

                        }
                        else
                        {
                            // Zero digits restore the default margin of 0.5, half of one whole
                            // unit.
                            _boundMargin = new decimal(5, 0, 0, false, 1); ;
                        }
                    }

                }
            }


            /// <summary>
            /// Gets or sets custom value to used 
            /// as the first lower limit bound.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets or sets custom value to used as the first lower limit bound.")]
            public decimal Custom1stLowerLimitValue
            {
                get { return _lowerValue; }
            }

            /// <summary>
            /// Called by CreateIntervals with the minimum on every build.
            /// </summary>
            internal void InternalUpdateCustom1stLowerLimitValue(decimal value)
            {
                _lowerValue = value;
            }

        }


        /// <summary>
        /// Statistic charteristics specification class.
        /// </summary>
        public class TableCharacteristics
        {
            decimal _max;
            decimal _min;
            decimal _avg;
            decimal _meanDeviation ;
            decimal _standardDeviation ;
            decimal _variance ;
            decimal _sum ;
            decimal _median ;
            uint _count ;
            decimal[] _quartiles ;
            decimal _quartileDeviation ;
            decimal[] _deciles ;
            decimal[] _percentiles ;
            decimal _coeffRange ;
            decimal _coeffQD ;
            decimal _coeffMD ;
            decimal _coeffSD;

            public TableCharacteristics()
            {
            }

            ~TableCharacteristics()
            {
            }

            /// <summary>
            /// Used by FindMinMax for null or empty input; the array properties become null and
            /// every number 0.
            /// </summary>
            public void Reset()
            {
                _max = 0.0M; ;
                _min = 0.0M; ;
                _avg = 0.0M; ;
                _meanDeviation = 0.0M; ;
                _standardDeviation = 0.0M; ;
                _variance = 0.0M; ;
                _sum = 0.0M; ;
                _median = 0.0M; ;
                _count = 0;
                _quartiles = null;
                _deciles = null;
                _percentiles = null;
                _quartileDeviation = 0.0M; ;
                _coeffRange = 0.0M; ;
                _coeffQD = 0.0M; ;
                _coeffMD = 0.0M; ;
                _coeffSD = 0.0M;
            }


            /// <summary>
            /// Gets the minimum value in samples.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the minimum value in samples.")]
            public decimal Minimum
            {
                get { return _min; }
                internal set { if (_min != value) _min = value; }
            }


            /// <summary>
            /// Gets the maximum value in samples.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the maximum value in samples.")]
            public decimal Maximum
            {
                get { return _max; }
                internal set { if (_max != value) _max = value; }
            }
       

            /// <summary>
            /// Gets the average number in samples.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the average number in samples.")]
            public decimal Average
            {
                get { return _avg; }
                internal set { if (_avg!= value) _avg = value; }
            }


            /// <summary>
            /// Gets the mean deviation in samples.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the mean deviation in samples.")]
            public decimal MeanDeviation
            {
                get { return _meanDeviation;}
                internal set { if (_meanDeviation != value) _meanDeviation = value; }
            }

                       
            /// <summary>
            /// Gets the standard deviation in samples.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the standard deviation in samples.")]
            public decimal StandardDeviation
            {
                get { return _standardDeviation;}
                internal set { if (_standardDeviation != value) _standardDeviation = value; }
            }

                        
            /// <summary>
            /// Gets the variance in samples.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the variance in samples.")]
            public decimal Variance
            {
                get { return _variance; }
                internal set { if (_variance != value) _variance = value; }
            }

            /// <summary>
            /// Gets the median in samples.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the median in samples.")]
            public decimal Median
            {
                get { return _median; }
                internal set { if (_median != value) _median = value; }
            }

            /// <summary>
            /// Gets the range in samples.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the range in samples.")]
            public decimal Range
            {
                // Computed on each read from the stored maximum and minimum, so it needs no
                // setter.
                get { return _max - _min; }
            }

            /// <summary>
            /// Gets the sum.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the sum.")]
            public decimal Sum
            {
                get { return _sum; }
                internal set { if (_sum != value) _sum = value; }
            }

            /// <summary>
            /// Gets the Count.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the Count.")]
            public uint Count
            {
                get { return _count; }
                internal set { if (_count != value) _count = value; }
            }

            /// <summary>
            /// Gets the Quartiles. // may be null
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the Quartiles.")]
            public decimal[] Quartiles
            {
                // Holds three values after a build with samples; null after Reset.
                get { return _quartiles; }
                internal set { _quartiles = value; }
            }

            /// <summary>
            /// Gets the Deciles. // may be null
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the Deciles.")]
            public decimal[] Deciles
            {
                get { return _deciles; }
                internal set { _deciles = value; }
            }

            /// <summary>
            /// Gets the Percentiles. // may be null
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the Percentiles.")]
            public decimal[] Percentiles
            {
                get { return _percentiles; }
                internal set { _percentiles = value; }
            }


            /// <summary>
            /// Gets the Quartile Deviation.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the Quartile Deviation.")]
            public decimal QuartileDeviation
            {
                get { return _quartileDeviation; }
                internal set { _quartileDeviation = value; }
            }

            /// <summary>
            /// Gets the Coefficient of Range.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the Coefficient of Range.")]
            public decimal CoefficientOfRange
            {
                get { return _coeffRange; }
                internal set { _coeffRange = value; }
            }


            /// <summary>
            /// Gets the Coefficient of Mean Deviation.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the Coefficient of Mean Deviation.")]
            public decimal CoefficientOfMeanDeviation
            {
                get { return _coeffMD; }
                internal set { _coeffMD = value; }
            }

            /// <summary>
            /// Gets the Coefficient of Standard Deviation.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the Coefficient of Standard Deviation.")]
            public decimal CoefficientOfStandardDeviation
            {
                get { return _coeffSD; }
                internal set { _coeffSD = value; }
            }

            /// <summary>
            /// Gets the Coefficient of Quartile Deviation.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the Coefficient of Quartile Deviation.")]
            public decimal CoefficientOfQuartileDeviation
            {
                get { return _coeffQD; }
                internal set { _coeffQD = value; }
            }

        }

        /// <summary>
        /// Statistic interval specification class.
        /// </summary>
        public class TableInterval
        {            
            uint _count;
            uint _accuFreq = 0;
            decimal _relateFreq = 0.0M;
            decimal _zscore = 0.0M;
            decimal _y = 0.0M;
            Boundary _limitBound = new Boundary();
            Boundary _realBound = new Boundary();

            public TableInterval()
            {
            }

            ~TableInterval()
            {
            }

          
            /// <summary>
            /// Limit bounds followed by real bounds in brackets; Equals and GetHashCode are both
            /// derived from this text.
            /// </summary>
            public override string ToString()
            {
                return _limitBound.ToString() + ",[" + _realBound.ToString() + "]";
            }

            /// <summary>
            /// Compares the hash codes of the two ToString texts, so intervals with the same bounds
            /// are equal whatever their frequencies.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null || !(obj is TableInterval)) return false;
                return this.GetHashCode() == (obj as TableInterval).GetHashCode();
            }

            public override int GetHashCode()
            {
                return this.ToString().GetHashCode();
            }

            /// <summary>
            /// Gets the frequency.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the frequency.")]
            public uint Frequency
            {
                get { return _count; }
                internal set { if (_count != value) _count = value; }
            }


            /// <summary>
            /// Gets the accumulate frequency.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the accumulate frequency.")]
            public uint AccumulateFrequency
            {
                get { return _accuFreq; }
                internal set { if (_accuFreq != value) _accuFreq = value; }
            }


            /// <summary>
            /// Gets the relative frequency.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the relative frequency.")]
            public decimal RelativeFrequency
            {
                get { return _relateFreq; }
                internal set { if (_relateFreq != value) _relateFreq = value; }
            }


            /// <summary>
            /// Gets the limit boundary.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the limit boundary.")]
            public Boundary LimitBound
            {
                get 
                {
                    if (_limitBound == null) 
                        _limitBound = new Boundary(); 

                    return _limitBound; 
                }
            }


            /// <summary>
            /// Gets the real boundary.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the real boundary.")]
            public Boundary RealBound
            {
                get 
                {
                    if (_realBound == null) 
                        _realBound = new Boundary();
                    
                    return _realBound; 
                }
            }


            /// <summary>
            /// Gets the standard score (Z)
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the standard score (Z).")]
            public decimal Zscore
            {
                get { return _zscore; }
                internal set { if (_zscore != value) _zscore = value; }
            }

            /// <summary>
            /// Gets the Y.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the Y.")]
            public decimal Y
            {
                get { return _y; }
                internal set { if (_y != value) _y = value; }
            }
        }


        private class TableModeComparer : IComparer<TableMode>
        {



            /// <summary>
            /// Null entries sort after non-null ones; otherwise ascending by Count.
            /// </summary>
            public int Compare(TableMode x, TableMode y)
            {
                if (x == null && y == null) return 0;

                if (x == null && y != null) return 1;
                
                if (x != null && y == null) return -1;


                // The uint counts convert implicitly to decimal for the comparison.
                return decimal.Compare(x.Count, y.Count);
            }
        }


        /// <summary>
        /// Mode specification class.
        /// </summary>
        public class TableMode
        {
            decimal _value = 0;
            uint _count = 0;

            public TableMode()
            { 
            }

            ~TableMode()
            { 
            }

            /// <summary>
            /// Compares only the hash of Value and ignores Count, which lets FindModes find an
            /// entry by value with a probe; decimals that compare equal, such as 1.0 and 1.00,
            /// share a hash and so share one entry.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null || !(obj is TableMode)) return false;

                return this.GetHashCode() == (obj as TableMode).GetHashCode();
                
            }

            public override int GetHashCode()
            {
                return this._value.GetHashCode();
            }


            /// <summary>
            /// Gets the value of score.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the value of score.")]
            public decimal Value
            {
                get { return _value; }
                internal set { if (_value != value) _value = value; }
            }

                        
            /// <summary>
            /// Gets the count of score.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the count of score.")]
            public uint Count
            {
                get { return _count; }
                internal set { if (_count != value) _count = value; }
            }

        }

        /// <summary>
        /// Standard score specification class.
        /// </summary>
        public class TableZScore
        {
            decimal _value = 0;
            decimal _zscore = 0;

            public TableZScore()
            {
            }

            /// <summary>
            /// Gets the value of score.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the value of score.")]
            public decimal Value
            {
                get { return _value; }
                internal set { if (_value != value) _value = value; }
            }

            /// <summary>
            /// Gets the Z score.
            /// </summary>
            [System.ComponentModel.Category("Statistics")]
            [System.ComponentModel.Description("Gets the Z score.")]
            public decimal Zscore
            {
                get { return _zscore; }
                internal set { if (_zscore != value) _zscore = value; }
            }


        }
    }
}
