// Stand-in for OLE automation's stdole.IDispatch: the type of the entity arrays that the
// AutoCAD calls take. There is no COM here, so it is a plain marker interface.
namespace stdole
{
    public interface IDispatch
    {
    }
}
