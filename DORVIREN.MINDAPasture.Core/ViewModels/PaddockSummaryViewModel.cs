/*
 * Wraps one farm-walk paddock, together with its farm and the walk date, to produce display
 * values, showing "-" wherever a value is missing. The two available dry matter values stay null
 * until Calculate is called, and they are empty in the display before that.
 */
using System;
using DORVIREN.MINDAPasture.Core.Domain.Model;
using DORVIREN.MINDASuite.Core.Utilities;

namespace DORVIREN.MINDAPasture.Core.ViewModels
{
  public class PaddockSummaryViewModel
  {
    public const string EMPTY_VALUE = "-"; 

    FarmWalkPaddock _paddock;
    Farm _farm;
    DateTime _farmWalkDate;

    public decimal? Area
    {
      get { return _paddock.Area; }
    }

    /// <summary>
    /// At 100 or more the area is truncated, not rounded, to one decimal: 123.456 becomes 1234.56,
    /// then 1234, then 123.4. Below 100 it is rounded to two decimals with the default to-even
    /// rule, so 12.345 gives 12.34.
    /// </summary>
    public string AreaDisplay
    {
      get { 
        if (!_paddock.Area.HasValue) {
          return EMPTY_VALUE;
        } else { 
          if (_paddock.Area.Value >= 100) {
            decimal tmp = _paddock.Area.Value * 10;
            tmp = Math.Truncate(tmp);
            tmp = (tmp / 10);
            return Decimal.Round (tmp, 1).ToString ();
          } else {
            return Math.Round (_paddock.Area.Value, 2).ToString ();
          }
        }
      }
    }

    public int Id
    {
      get { return _paddock.ID; }
    }

    public string Name
    {
      get { return _paddock.Name; }
    }

    public decimal? CurrentPastureCover
    {
      get { return _paddock.CurrentPastureCover; }
    }

    public string CurrentPastureCoverDisplay
    {
      get { 
        return _paddock.CurrentPastureCover == null ? EMPTY_VALUE : _paddock.CurrentPastureCover.Value.ToString(); 
      }
    }

    public DateTime PreviousPastureCoverDate
    {
      get { return _paddock.PreviousPastureCoverDate; }
    }

    public string PreviousPastureCoverDisplay
    {
      get { 
        return _paddock.PreviousPastureCover == null ? EMPTY_VALUE : _paddock.PreviousPastureCover.Value.ToString();
      }
    }

    /// <summary>
    /// Public field written only by Calculate; it is null until then.
    /// </summary>
    public decimal? CurrentAvailableDryMatter;
    public string CurrentAvailableDryMatterDisplay
    {
      get
      {
        if (!CurrentAvailableDryMatter.HasValue) 
        {
          return EMPTY_VALUE;
        }
        return Math.Round(CurrentAvailableDryMatter.Value, 0).ToString();
      }
    }

    
    decimal? _previousAvailableDryMatter;

    public string PreviousAvailableDryMatterDisplay
    {
      get
      {
        if (!_previousAvailableDryMatter.HasValue) 
        {
          return EMPTY_VALUE;
        }
        return Math.Round(_previousAvailableDryMatter.Value, 0).ToString();
      }
    }

    /// <summary>
    /// The age of the previous cover is measured against the walk date, not against today.
    /// </summary>
    public string PreviousCoverDateDisplay
    {
      get
      {
        if (_paddock.PreviousPastureCover.HasValue)
        {
          return "Previous (" + _paddock.PreviousPastureCoverDate.GetDifferenceString(_farmWalkDate) + ")";
        }

        return "No previous pasture cover";
      }
    }

    public PaddockSummaryViewModel(FarmWalkPaddock paddock, Farm farm, DateTime farmWalkDate)
    {
      _paddock = paddock;
      _farm = farm;
      _farmWalkDate = farmWalkDate;
    }


    /// <summary>
    /// With no farm, both values keep whatever they held before. Otherwise each is the cover above
    /// the farm's post-grazing target times the area, never below zero. Example: cover 2500, target
    /// 1500 and area 4 give (2500 - 1500) * 4 = 4000, and a cover under the target gives 0. Any
    /// missing input gives null.
    /// </summary>
    public void Calculate()
    {
      if (_farm == null)
      {
        return;
      }

      if (CurrentPastureCover != null && _farm.PostGrazingTarget != null && _paddock.Area != null)
      {
        CurrentAvailableDryMatter = Math.Max((_paddock.CurrentPastureCover.Value - _farm.PostGrazingTarget.Value) * _paddock.Area.Value, 0);
      }
      else
      {
        CurrentAvailableDryMatter = null;
      }

      if (_paddock.PreviousPastureCover != null && _farm.PostGrazingTarget != null && _paddock.Area != null)
      {
        _previousAvailableDryMatter = Math.Max((_paddock.PreviousPastureCover.Value - _farm.PostGrazingTarget.Value) * _paddock.Area.Value, 0);
      }
      else
      {
        _previousAvailableDryMatter = null;
      }
    }
  }
}
