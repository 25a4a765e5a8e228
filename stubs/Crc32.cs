// Stand-in for DamienG.Security.Cryptography.Crc32, outside code that no registry serves:
// it hands the work on to Force.Crc32.Crc32Algorithm of the NuGet package Crc32.NET.
namespace DamienG.Security.Cryptography
{
    public class Crc32 : Force.Crc32.Crc32Algorithm
    {
    }
}
