using System.DirectoryServices;

namespace MellaLio.Server.AD
{
}
