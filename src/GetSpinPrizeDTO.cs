/*
 * Requests a spin prize, sending the timezone offset and whether the spin is free.
 */
using UnityEngine;
using ObvoVan;

public class GetSpinPrizeDTO : CDTOBase
{
    public int TimezoneOffset;
    public bool IsFree;

    public GetSpinPrizeDTO()
    {
        this.ServerClassName = "com.obvovan.masters.server.event.bonus.dto.GetSpinPrizeDTO";
    }
}
