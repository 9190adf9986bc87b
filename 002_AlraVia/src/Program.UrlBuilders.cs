using System;
using System.Runtime.CompilerServices;

namespace AlraVia
{
  internal static partial class Program
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string kZTjRBBMGh()
    {
      // Starting empty means every early return and every failure yields an empty string, never
      // null.
      string result = "";
      try
      {
        // Only a stored value longer than one character is taken, so a single-character entry
        // counts as missing and is worked out again from the system.
        string stored = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157600));
        if (K0ONyWsfYUnx21dc8bJ7(stored) > 1)
          result = (string) NQIsVFsVj4egtCbodfJo(stored);
        // A usable stored value returns at once, so the system lookup, the mapping and the save
        // below run only when nothing usable was stored.
        if (K0ONyWsfYUnx21dc8bJ7(result) != 0)
          return result;
        string mode = (string) Borb0VsKeULm10C6dhZW();
        if (K0ONyWsfYUnx21dc8bJ7(mode) == 0)
          mode = (string) TA6lvlsKkG94fpY57ill();
        // If neither source gives a value, the empty start value is returned and nothing is saved.
        if (K0ONyWsfYUnx21dc8bJ7(mode) <= 0)
          return result;
        mode = (string) w6MFw3sKCWPexrk09rvJ(mode);
        // The first test that passes decides the result, so the order of these branches matters.
        // Some values map to themselves and others to a different constant.
        if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157616)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157616);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157624)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157636);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157648)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157664);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157676)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157692);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157692)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157692);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157704)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157720);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157736)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157748);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157760)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157770);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157788)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157804);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157832)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157848);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157866)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157866);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157876)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157892);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157908)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157924);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157946)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157960);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157974)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157988);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158004)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158004);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158014)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158030);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158046)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158062);
        else if (DVbpchsV3lTHRM8nqj5J(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158080)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158094);
        else if (owJtDnsVq6fWwqnmT71G(mode, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158004)))
          result = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158004);
        // Only a non-empty result is saved, and under the same key that was read at the top. An
        // unknown value is therefore never stored, and it is worked out again on every call.
        if (K0ONyWsfYUnx21dc8bJ7(result) > 0)
          rIawZDsOAnCEha0t6atG(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(157600), X8ucM3sip7TVhn39TN5Y(result));
      }
      catch (Exception ex)
      {
        // A failure is logged and not rethrown. The caller gets whatever result held at that
        // point, which may be a mapped value whose save failed, or the empty start value.
        hQt5hOsfrWwlGMQIimFm(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(141846), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158110), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(132), ex);
      }
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string AMxjzgY9pg(object first, object second)
    {
      // Parts 1 to 7 here match those in the other builders. Change them together so the composite
      // strings stay alike.
      string[] parts = new string[12];
      parts[0] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158134);
      parts[1] = (string) EWo5UisK5NcyfSkhioGD();
      parts[2] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142676);
      parts[3] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(131266));
      parts[4] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142692);
      parts[5] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142704));
      parts[6] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142716);
      parts[7] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142728));
      parts[8] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158216);
      // These casts throw InvalidCastException for a non-string argument, while a null argument
      // passes through.
      parts[9] = (string) first;
      parts[10] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158278);
      parts[11] = (string) second;
      string result = (string) V8iAwmsKNR8RV3BimMiA(parts);
      // When this setting is non-empty, the string built above is discarded and replaced by one
      // made from the two arguments alone. The rewrite below and the final pass still apply to it.
      if (K0ONyWsfYUnx21dc8bJ7(MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(92762))) > 0)
        result = (string) B0hnXLsK4s4JSwiXV9Mb(first, second);
      // The rewrite runs only when this value is non-empty. Otherwise the string built above is
      // kept.
      if (K0ONyWsfYUnx21dc8bJ7(zKO2ZNsKhDAQGEJJ8YbO()) > 0)
        result = (string) MhTrKWsO6qWxrqfm3MhH(result, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142740), aYLmfUsOyYLdPaZXskZk(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142756), MhTrKWsO6qWxrqfm3MhH(pUyTQDsVRFHLBTTrdhRy(zKO2ZNsKhDAQGEJJ8YbO()), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(72524), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142764)), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10754)));
      // Every path passes through this final step before it is returned.
      return (string) ytDldqsKg6Lt8KlpLMmS(result);
    }

    /// <summary>
    /// This works like the builder above but starts from a different fixed part and has no setting
    /// that replaces the whole string.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string dq47ZOQtxE(object first, object second)
    {
      string[] parts = new string[12];
      parts[0] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158310);
      parts[1] = (string) EWo5UisK5NcyfSkhioGD();
      parts[2] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142676);
      parts[3] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(131266));
      parts[4] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142692);
      parts[5] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142704));
      parts[6] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142716);
      parts[7] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142728));
      parts[8] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158216);
      parts[9] = (string) first;
      parts[10] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158278);
      parts[11] = (string) second;
      string result = (string) V8iAwmsKNR8RV3BimMiA(parts);
      if (K0ONyWsfYUnx21dc8bJ7(zKO2ZNsKhDAQGEJJ8YbO()) > 0)
        result = (string) MhTrKWsO6qWxrqfm3MhH(result, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142740), aYLmfUsOyYLdPaZXskZk(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142756), MhTrKWsO6qWxrqfm3MhH(pUyTQDsVRFHLBTTrdhRy(zKO2ZNsKhDAQGEJJ8YbO()), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(72524), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142764)), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10754)));
      return (string) ytDldqsKg6Lt8KlpLMmS(result);
    }

    /// <summary>
    /// This takes no arguments. It is the shared system part of the builders above, with its own
    /// leading fixed part.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string aOB71htFdr()
    {
      string[] parts = new string[8];
      parts[0] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158410);
      parts[1] = (string) EWo5UisK5NcyfSkhioGD();
      parts[2] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142676);
      parts[3] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(131266));
      parts[4] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142692);
      parts[5] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142704));
      parts[6] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142716);
      parts[7] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142728));
      string result = (string) V8iAwmsKNR8RV3BimMiA(parts);
      if (K0ONyWsfYUnx21dc8bJ7(zKO2ZNsKhDAQGEJJ8YbO()) > 0)
        result = (string) MhTrKWsO6qWxrqfm3MhH(result, X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142740), aYLmfUsOyYLdPaZXskZk(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142756), MhTrKWsO6qWxrqfm3MhH(pUyTQDsVRFHLBTTrdhRy(zKO2ZNsKhDAQGEJJ8YbO()), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(72524), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142764)), X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(10754)));
      return (string) ytDldqsKg6Lt8KlpLMmS(result);
    }

    /// <summary>
    /// The argument goes before the system values here, and the joined string is returned without
    /// the optional rewrite or the final pass that the other builders apply.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string pc77IXTrYk(object value)
    {
      string[] parts = new string[10];
      parts[0] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158498);
      parts[1] = (string) value;
      parts[2] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(158598);
      parts[3] = (string) EWo5UisK5NcyfSkhioGD();
      parts[4] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142676);
      parts[5] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(131266));
      parts[6] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142692);
      parts[7] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142704));
      parts[8] = X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142716);
      parts[9] = (string) MTWHScsOYvfmRHA4Zq8K(X4vckRISblwYfhcLu1.yMs8kGHnxK8u8PsnAJ.VaIJlV3URr(142728));
      return (string) V8iAwmsKNR8RV3BimMiA(parts);
    }
  }
}
