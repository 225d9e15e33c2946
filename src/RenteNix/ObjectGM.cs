/*
 * Plain base class that gives objects which are not components the GameManager singleton as gm.
 */
using SolvoTix;

namespace RenteNix
{
	public class ObjectGM
	{
		protected GameManager gm
		{
			get { return MonoSingleton<GameManager>.Instance; }
		}
	}
}
