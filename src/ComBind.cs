/*
 * Declares ComBind, an attribute with no members or usage restrictions.
 */
using System;

public class ComBind : Attribute
{
}
