/*
 * Wraps one FarmWalkPaddock for list display, passing ID, name and status through and formatting
 * the current cover. It shows "-" when no cover is recorded, and HasCoverValue tells the view
 * which case applies.
 */
using DORVIREN.MINDAPasture.Core.Domain.Model;

namespace DORVIREN.MINDAPasture.Core.ViewModels
{
	public class FarmWalkPaddockViewModel
	{
		public FarmWalkPaddock Paddock;

		public FarmWalkPaddockViewModel(FarmWalkPaddock paddock)
		{
			this.Paddock = paddock;
		}

		public int ID
		{
			get
			{
				return Paddock.ID;
			}
		}

		public string Name
		{
			get
			{
				return Paddock.Name;
			}
		}

		public PastureCoverStatus Status
		{
			get
			{ 
				return Paddock.CurrentPastureCoverStatus;
			}
		}

		public string PastureCover
		{
			get
			{
				if (Paddock.CurrentPastureCover == null)
				{
					return "-";
				}
				return Paddock.CurrentPastureCover.Value.ToString();
			}
		}

		public bool HasCoverValue
		{
			get
			{
				return Paddock.CurrentPastureCover != null;
			}
		}
	}
}
