/*
 * Base validation hook that always returns an empty list of problem strings; subclasses may
 * override it.
 */
using Microsoft.Win32.TaskScheduler;
using System.Collections.Generic;
using System;
using System.DirectoryServices;

namespace MellaLio
{
    public class ClientValidator
    {

        public virtual List<String> ValidateClient()
        {
            return new List<string>();
        }
    }
}
