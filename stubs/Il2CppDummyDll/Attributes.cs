// Stand-in for Il2CppDummyDll: the metadata attributes that decompiled code carries.
using System;

namespace Il2CppDummyDll
{
    public class TokenAttribute : Attribute { public string Token { get; set; } }
    public class AddressAttribute : Attribute { public string RVA { get; set; } public string Offset { get; set; } public string VA { get; set; } public string Slot { get; set; } }
}
