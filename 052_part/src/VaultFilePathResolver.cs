/*
 * Turns a content UUID and a file name into the disk path that holds that content.
 */
using System;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

public delegate String VaultFilePathResolver(String contentUuid, String fileName);
