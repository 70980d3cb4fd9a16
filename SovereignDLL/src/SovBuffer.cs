/*
 * Declares a class with no fields and a constructor that does nothing.
 */
namespace SovereignDLL
{
	class SovBuffer
	{
		public SovBuffer ()
		{

		}
	}
}
