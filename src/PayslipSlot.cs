/*
 * Serializable holder of a seat name together with its chip and winPrize values.
 */
using System;

[Serializable]
public class PayslipSlot
{
    public string seat;
    public int chip;
    public int winPrize;

    public PayslipSlot(string seat, int chip, int winPrize)
    {
        this.winPrize = winPrize;
        this.chip = chip;
        this.seat = seat;
    }
}
