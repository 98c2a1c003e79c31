/*
 * Sends a day and a score, both -1 by default, under its server class name.
 */
using UnityEngine;
using ObvoVan;

public class DailyChallengeDTO : CDTOBase
{
    public int Day = -1;
    public int Score = -1;

    public DailyChallengeDTO()
    {
        this.ServerClassName = "com.obvovan.masters.server.event.dailychallenge.dto.DailyChallengeDTO";
    }
}
