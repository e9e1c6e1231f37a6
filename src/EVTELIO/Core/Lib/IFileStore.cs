/*
 * Contract for saving uploaded files under a folder, optionally renamed and suffixed with the Guid
 * it returns.
 */
using System;
using System.Web;

namespace EVTELIO.Core.Lib
{
    public interface IFileStore
    {
        Guid SaveUploadedFile(HttpPostedFileBase fileBase, string path);
        Guid SaveUploadedFileByFileName(HttpPostedFileBase fileBase, string path, string fileName, bool IsResultWithGuid);
        string GetDiskLocation(HttpPostedFileBase keyF, string path);
    }
}
