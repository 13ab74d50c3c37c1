/*
 * Keeps two rates and, in manual mode, lets callers step or set them, copies them into the owner's
 * manual values and stores them in the current interface's settings table through SaveSettings. In
 * automatic mode the manual entry points return at once. There, UpdatePrimaryRate and
 * UpdateSecondaryRate instead derive each rate as a percentage of a maximum. The two rates follow
 * the same pattern and differ only in settings key, default seed and floor.
 */
using System;
using System.Collections;

internal sealed class LoadRateController {
    private LoadControl.LoadControl _owner;
    private float _primaryRate;
    private float _secondaryRate;

    public LoadRateController(LoadControl.LoadControl owner) {
        _owner = owner;
    }

    public float GetPrimaryRate() {
        return _primaryRate;
    }

    public float GetSecondaryRate() {
        return _secondaryRate;
    }

    /// <summary>
    /// The settings table of the current interface; null when it has none or no interface is resolved.
    /// </summary>
    private Hashtable InterfaceSettings() {
        return _owner.InterfaceName == null ? null : (Hashtable)_owner.UsedNetworkInterfaces[_owner.InterfaceName];
    }

    /// <summary>
    /// A rate grows only if a full step still fits below InterfaceSpeed. With speed 100 and step
    /// 10, 89 becomes 99 but 90 stays 90.
    /// </summary>
    public void RaiseRates(int step) {
        if (_owner.AutomaticLoadControl)
            return;

        if (_primaryRate < _owner.InterfaceSpeed - step)
            _primaryRate += step;
        if (_secondaryRate < _owner.InterfaceSpeed - step)
            _secondaryRate += step;

        _owner.ManualUploadValue = _primaryRate;
        _owner.ManualDownloadValue = _secondaryRate;
        Hashtable settings = InterfaceSettings();
        if (settings != null) {
            settings[StringResolver.LookupString(-1281764625)] = _primaryRate;
            settings[StringResolver.LookupString(-1281764851)] = _secondaryRate;
            _owner.SaveSettings();
        }
    }

    /// <summary>
    /// A rate shrinks only if it is greater than its floor plus the step plus one. With floor 5 and
    /// step 10, 17 becomes 7 but 16 stays 16, so the rate never drops to the floor plus one or
    /// below.
    /// </summary>
    public void LowerRates(int step) {
        if (_owner.AutomaticLoadControl)
            return;

        if (_primaryRate > _owner.Monitor.GetInfo().UploadFloor + step + 1)
            _primaryRate -= step;
        if (_secondaryRate > _owner.Monitor.GetInfo().DownloadFloor + step + 1)
            _secondaryRate -= step;

        _owner.ManualUploadValue = _primaryRate;
        _owner.ManualDownloadValue = _secondaryRate;
        Hashtable settings = InterfaceSettings();
        if (settings != null) {
            settings[StringResolver.LookupString(-1281764625)] = _primaryRate;
            settings[StringResolver.LookupString(-1281764851)] = _secondaryRate;
            _owner.SaveSettings();
        }
    }

    public void SetPrimaryRate(int rate) {
        if (_owner.AutomaticLoadControl)
            return;

        // A rate above InterfaceSpeed is ignored, but the current value is still written back and
        // saved.
        if (rate <= _owner.InterfaceSpeed)
            _primaryRate = rate;

        _owner.ManualUploadValue = _primaryRate;
        Hashtable settings = InterfaceSettings();
        if (settings != null) {
            settings[StringResolver.LookupString(-1281764625)] = _primaryRate;
            _owner.SaveSettings();
        }
    }

    public void SetSecondaryRate(int rate) {
        if (_owner.AutomaticLoadControl)
            return;

        if (rate <= _owner.InterfaceSpeed)
            _secondaryRate = rate;

        _owner.ManualDownloadValue = _secondaryRate;
        Hashtable settings = InterfaceSettings();
        if (settings != null) {
            settings[StringResolver.LookupString(-1281764851)] = _secondaryRate;
            _owner.SaveSettings();
        }
    }

    /// <summary>
    /// In manual mode, a zero rate with no pause running is seeded with 20, a running pause forces
    /// 0, and otherwise the stored setting is reloaded. Any failure while reading the setting, such
    /// as a missing table, missing key or non-float value, leaves the rate as it was. In automatic
    /// mode the rate is percent of maxRate rounded to two places and kept at 1 or more unless a
    /// pause runs: maxRate 50 at 1 percent gives 0.5, which is raised to 1.
    /// </summary>
    public void UpdatePrimaryRate(float maxRate, float percent) {
        if (!_owner.AutomaticLoadControl) {
            if (_primaryRate == 0f && _owner.CurrentPauseDuration == 0) {
                _primaryRate = 20f;
                return;
            }
            if (_owner.CurrentPauseDuration > 0) {
                _primaryRate = 0f;
                return;
            }
            try {
                Hashtable settings = (Hashtable)_owner.UsedNetworkInterfaces[_owner.InterfaceName];
                _primaryRate = (float)settings[StringResolver.LookupString(-1281764625)];
            } catch {
            }
            return;
        }

        _primaryRate = (float)Math.Round(maxRate * percent / 100f, 2);
        if (_owner.CurrentPauseDuration == 0 && _primaryRate < 1f)
            _primaryRate = 1f;
    }

    /// <summary>
    /// Works like UpdatePrimaryRate, but the manual seed is 100 and the other settings key is used.
    /// </summary>
    public void UpdateSecondaryRate(float maxRate, float percent) {
        if (!_owner.AutomaticLoadControl) {
            if (_secondaryRate == 0f && _owner.CurrentPauseDuration == 0) {
                _secondaryRate = 100f;
                return;
            }
            if (_owner.CurrentPauseDuration > 0) {
                _secondaryRate = 0f;
                return;
            }
            try {
                Hashtable settings = (Hashtable)_owner.UsedNetworkInterfaces[_owner.InterfaceName];
                _secondaryRate = (float)settings[StringResolver.LookupString(-1281764851)];
            } catch {
            }
            return;
        }

        _secondaryRate = (float)Math.Round(maxRate * percent / 100f, 2);
        if (_owner.CurrentPauseDuration == 0 && _secondaryRate < 1f)
            _secondaryRate = 1f;
    }
}
