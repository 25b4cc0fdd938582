/*
 * COM class-registration flags; ClassFactory registers with MULTIPLEUSE, so one class object
 * serves many clients.
 */
using System;

[Flags()]
enum REGCLS : uint
{
    SINGLEUSE = 0,
    MULTIPLEUSE = 1,
    MULTI_SEPARATE = 2,
    SUSPENDED = 4,
    SURROGATE = 8
}
