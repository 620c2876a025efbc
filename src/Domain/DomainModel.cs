/*
 * Declares an empty class with no members.
 */
namespace TileCreatorProxy.Domain
{
    class DomainModel
    {
    }
}
