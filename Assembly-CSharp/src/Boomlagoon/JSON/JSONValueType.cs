/*
 * Lists the kinds of value a JSON element can hold.
 */
using System;

namespace Boomlagoon.JSON
{
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
