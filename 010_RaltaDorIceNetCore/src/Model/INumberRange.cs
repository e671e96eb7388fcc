using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Model;

public interface INumberRange
{
    string Id { get; }
    string Name { get; set; }
    string DisplayName { get; set; }
    string Description { get; set; }
    long MinValue { get; set; }
    long MaxValue { get; set; }
    void Destroy();
    void Reset();
    long NextValuePreview { get; }
    long GetNextValue();
    /// <summary>
    /// blockSize is an int while the values are longs; the return is one long, not an array.
    /// </summary>
    long GetNextValueBlock(int blockSize);
}
