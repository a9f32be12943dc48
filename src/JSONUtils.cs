using Boomlagoon.JSON;

public class JSONUtils
{
}
