/*
 * Holds the deserialized list of GOC cards.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class GOCCardsJSON : DataJSON
{
    public List<GOCCard> entities;
}
