/*
 * Empty abstract base deriving from UnitySingleton; it adds no members.
 */
namespace Soomla.Traceback.Singletons
{
	public abstract class CodeGeneratedSingleton : UnitySingleton
	{
	}
}
