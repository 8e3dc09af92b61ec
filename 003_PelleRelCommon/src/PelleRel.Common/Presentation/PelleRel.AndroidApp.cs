namespace PelleRel.Common.Presentation
{
	public partial class EditPresenter
	{
	}
}
