/*
 * Fault codes; None is the zero value, so an unset code reads as None.
 */
namespace DalroFen.Services
{
    public enum FaultCode
    {
        None,
        Outdated,
        NotSupported,
        EmptyTargetId,
        TableNotFound
    }
}
