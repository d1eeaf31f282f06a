/*
 * Declares adding a button, which returns an IDisposable, and getting config and data-storage
 * directory paths.
 */
using System;
using Brarovo.Front.Api.V6Preview4.UI;

namespace Brarovo.Front.Api.V6Preview4
{
  public interface IPluginIntegrationService
  {
    IDisposable AddButton(Button button);

    string GetConfigsDirectoryPath();

    string GetDataStorageDirectoryPath();
  }
}
