/*
 * Turns three integer readings into two 0–100 control outputs through two parallel five-rule fuzzy
 * sets. FuzzifyInputs maps each reading to low, medium and high degrees using bounds read from the
 * monitor. EvaluateRules copies those degrees into the rules, multiplies them into strengths and
 * caps the weighted outputs at 100. ComputeOutputs then collapses each set into one value. The
 * three calls must run in that order each cycle, since each one reads what the one before wrote;
 * an exception in any step is logged and leaves earlier values in place.
 */
using System;

internal sealed class FuzzyController {
    private NetworkMonitor _monitor;
    private FileLogger _logger;
    private float _primaryOutput;
    private float _secondaryOutput;
    /// <summary>
    /// Indices 0 and 1 hold low rules, 2 and 3 medium rules and 4 the high rule, the order
    /// Defuzzify relies on.
    /// </summary>
    private FuzzyRule[] _primaryRules = new FuzzyRule[5];
    private FuzzyRule[] _secondaryRules = new FuzzyRule[5];
    /// <summary>
    /// Degrees from 0 to 100: slots 0–2 are low, medium and high for the first input, 3–5 for the
    /// second, 6–8 for the third.
    /// </summary>
    private float[] _memberships = new float[9];

    public FuzzyController(NetworkMonitor monitor, FileLogger logger) {
        _monitor = monitor;
        _logger = logger;
        BuildRules(5);
    }

    public void EvaluateRules() {
        try {
            if (_secondaryRules.Length == 5 && _memberships.Length == 9) {
                ResetRules(_primaryRules);
                ResetRules(_secondaryRules);
                ApplyMemberships(_primaryRules);
                ApplyMemberships(_secondaryRules);
            }
            ComputeStrengths(_primaryRules);
            ComputeStrengths(_secondaryRules);
            LimitOutputs(_primaryRules);
            LimitOutputs(_secondaryRules);
        } catch (Exception ex) {
            _logger.WriteEntry(StringResolver.LookupString(-1281763960) + ex.Message, false);
        }
    }

    /// <summary>
    /// Clearing every degree matters because ComputeStrengths sets unused slots to 1, and those
    /// values must not carry into the next cycle.
    /// </summary>
    private static void ResetRules(FuzzyRule[] rules) {
        foreach (FuzzyRule rule in rules) {
            rule.Strength = 0f;
            rule.Output = 0f;
            for (int i = 0; i < rule.degrees.Length; i++)
                rule.degrees[i] = 0f;
        }
    }

    private void ApplyMemberships(FuzzyRule[] rules) {
        for (int r = 0; r < rules.Length; r++) {
            for (int i = 0; i < 9; i++) {
                if (rules[r].antecedents[i] == 1)
                    rules[r].degrees[i] = _memberships[i];
            }
        }
    }

    /// <summary>
    /// Strength is the product of the degrees of the used slots, and unused slots are forced to 1
    /// so they drop out of the product. For example, degrees 50 and 80 give a strength of 4000.
    /// </summary>
    private static void ComputeStrengths(FuzzyRule[] rules) {
        foreach (FuzzyRule rule in rules) {
            for (int i = 0; i < rule.antecedents.Length; i++) {
                if (rule.antecedents[i] == 0)
                    rule.degrees[i] = 1f;
                if (i == 0)
                    rule.Strength = rule.degrees[i];
                else
                    rule.Strength *= rule.degrees[i];
            }
        }
    }

    /// <summary>
    /// With the weights from ApplyWeights, a one-slot rule outputs its degree unchanged. A two-slot
    /// rule scales its product by 0.012, so 4000 becomes 48, while 10000 would give 120 before the
    /// cap of 100.
    /// </summary>
    private static void LimitOutputs(FuzzyRule[] rules) {
        foreach (FuzzyRule rule in rules) {
            if (rule.Strength * rule.Weight > 100f)
                rule.Output = 100f;
            else
                rule.Output = rule.Strength * rule.Weight;
        }
    }

    public void ComputeOutputs() {
        try {
            if (_secondaryRules.Length == 5 && _memberships.Length == 9) {
                _primaryOutput = Defuzzify(_primaryRules);
                _secondaryOutput = Defuzzify(_secondaryRules);
            }
        } catch (Exception ex) {
            _logger.WriteEntry(StringResolver.LookupString(-1281763922) + ex.Message, false);
        }
    }

    /// <summary>
    /// Takes a weighted average of the strongest rule in each class, centred at 100 for high, 50
    /// for medium and 0 for low. Example: high 40, medium 80 and low 20 give 8000 / 140 = 57.14.
    /// When all three are zero, the float division yields NaN.
    /// </summary>
    private float Defuzzify(FuzzyRule[] rules) {
        float high = MaxOf(new float[] { rules[4].Output });
        float medium = MaxOf(new float[] { rules[2].Output, rules[3].Output });
        float low = MaxOf(new float[] { rules[0].Output, rules[1].Output });
        float weighted = high * 100f + medium * 50f + low * 0f;
        float total = high + medium + low;
        return (float)Math.Round(weighted / total, 2);
    }

    public void FuzzifyInputs(int first, int second, int third) {
        try {
            _memberships[0] = LowMembership(first, _monitor.GetInfo().UploadMaxLower, _monitor.GetInfo().UploadMaxUpper);
            _memberships[1] = MediumMembership(first, _monitor.GetInfo().UploadMaxLower, _monitor.GetInfo().UploadMaxUpper);
            _memberships[2] = HighMembership(first, _monitor.GetInfo().UploadMaxLower, _monitor.GetInfo().UploadMaxUpper);
            _memberships[3] = LowMembership(second, _monitor.GetInfo().DownloadMaxLower, _monitor.GetInfo().DownloadMaxUpper);
            _memberships[4] = MediumMembership(second, _monitor.GetInfo().DownloadMaxLower, _monitor.GetInfo().DownloadMaxUpper);
            _memberships[5] = HighMembership(second, _monitor.GetInfo().DownloadMaxLower, _monitor.GetInfo().DownloadMaxUpper);
            _memberships[6] = LowMembership(third, _monitor.GetInfo().CpuHeadroomLower, _monitor.GetInfo().CpuHeadroomUpper);
            _memberships[7] = MediumMembership(third, _monitor.GetInfo().CpuHeadroomLower, _monitor.GetInfo().CpuHeadroomUpper);
            _memberships[8] = HighMembership(third, _monitor.GetInfo().CpuHeadroomLower, _monitor.GetInfo().CpuHeadroomUpper);
        } catch (Exception ex) {
            _logger.WriteEntry(StringResolver.LookupString(-1281763900) + ex.Message, false);
        }
    }

    /// <summary>
    /// Rises linearly from 0 at lower to 100 at upper; with lower 10 and upper 40, a value of 25
    /// gives 50.
    /// </summary>
    private float HighMembership(int value, int lower, int upper) {
        if (value < lower)
            return 0f;
        if (value < upper)
            return 100f * (value - lower) / (upper - lower);
        return 100f;
    }

    /// <summary>
    /// Mirrors HighMembership, so for any value the low and high degrees sum to 100.
    /// </summary>
    private float LowMembership(int value, int lower, int upper) {
        if (value < lower)
            return 100f;
        if (value < upper)
            return 100f - 100f * (value - lower) / (upper - lower);
        return 0f;
    }

    /// <summary>
    /// Forms a trapezoid over thirds of the range, rising through the first third, holding 100 in
    /// the middle and falling through the last. With lower 10 and upper 40 each third is 10, so 15
    /// gives 50, 25 gives 100 and 35 gives 50.
    /// </summary>
    private float MediumMembership(int value, int lower, int upper) {
        if (value < lower)
            return 0f;
        float third = (upper - lower) / 3f;
        if (value < lower + third)
            return 100f * (value - lower) / third;
        if (value < lower + third * 2f)
            return 100f;
        if (value < upper)
            return 100f - 100f * (value - lower - 2f * third) / third;
        return 0f;
    }

    private float MaxOf(float[] values) {
        if (values.Length < 1)
            return 0f;
        float max = values[0];
        foreach (float value in values) {
            if (value > max)
                max = value;
        }
        return max;
    }

    /// <summary>
    /// Primary rules use the first input's slots (0–2) and secondary rules the second's (3–5), and
    /// both share the third input's slots (6–8). The low rules fire on a single low slot, while the
    /// high rule needs slots 2 or 5 together with slot 8.
    /// </summary>
    private void BuildRules(int count) {
        _primaryRules[0] = CreateRule(-1281763872, LoadControl.RulesResultType.Low, 0);
        _primaryRules[1] = CreateRule(-1281764071, LoadControl.RulesResultType.Low, 6);
        _primaryRules[2] = CreateRule(-1281764046, LoadControl.RulesResultType.Medium, 1, 7);
        _primaryRules[3] = CreateRule(-1281763981, LoadControl.RulesResultType.Medium, 1, 8);
        _primaryRules[4] = CreateRule(-1281764174, LoadControl.RulesResultType.High, 2, 8);

        _secondaryRules[0] = CreateRule(-1281764107, LoadControl.RulesResultType.Low, 3);
        _secondaryRules[1] = CreateRule(-1281764312, LoadControl.RulesResultType.Low, 6);
        _secondaryRules[2] = CreateRule(-1281764285, LoadControl.RulesResultType.Medium, 4, 7);
        _secondaryRules[3] = CreateRule(-1281763426, LoadControl.RulesResultType.Medium, 4, 8);
        _secondaryRules[4] = CreateRule(-1281763361, LoadControl.RulesResultType.High, 5, 8);

        ApplyWeights(_primaryRules);
        ApplyWeights(_secondaryRules);
    }

    /// <summary>
    /// Each listed index marks that membership slot as used by the rule.
    /// </summary>
    private static FuzzyRule CreateRule(int labelKey, LoadControl.RulesResultType result, params int[] inputs) {
        FuzzyRule rule = new FuzzyRule();
        rule.Label = StringResolver.LookupString(labelKey);
        rule.Result = result;
        foreach (int input in inputs)
            rule.antecedents[input] = 1;
        return rule;
    }

    /// <summary>
    /// Raises the base weight 0.012 to the power of the used-slot count minus one. One slot gives a
    /// weight of 1 and two slots give 0.012, which brings a product of two 0–100 degrees back near
    /// the 0–100 scale.
    /// </summary>
    private static void ApplyWeights(FuzzyRule[] rules) {
        foreach (FuzzyRule rule in rules) {
            int used = 0;
            foreach (int flag in rule.antecedents)
                used += flag;
            rule.Weight = (float)Math.Pow(rule.Weight, used - 1);
        }
    }

    public float GetPrimaryOutput() {
        return _primaryOutput;
    }

    public void SetPrimaryOutput(float value) {
        _primaryOutput = value;
    }

    public float GetSecondaryOutput() {
        return _secondaryOutput;
    }

    public void SetSecondaryOutput(float value) {
        _secondaryOutput = value;
    }

    public sealed class FuzzyRule {
        internal string Label;
        internal LoadControl.RulesResultType Result;
        internal float Output;
        internal float Weight;
        internal float Strength;
        /// <summary>
        /// A 1 marks a membership slot the rule uses and a 0 one it ignores; degrees holds the
        /// matching value for each slot.
        /// </summary>
        internal int[] antecedents = new int[9];
        internal float[] degrees = new float[9];

        public FuzzyRule() {
            Weight = 0.012f;
            Strength = 0f;
            Output = 0f;
            for (int i = 0; i < 9; i++) {
                antecedents[i] = 0;
                degrees[i] = 0f;
            }
        }
    }
}
