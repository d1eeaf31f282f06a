namespace Brarovo.Front.Api.V6Preview4.Editors.Stubs
{
  /// <summary>
  /// Empty marker with no base interface; it inherits no other stub's meaning.
  /// </summary>
  public interface INewJournalEventStub
  {
  }
}
