// Stand-in: the TLS certificate of the device stand-in (DeviceServer), a self-signed certificate for
// 127.0.0.1 with its key, made once with openssl for the stand-in alone. A client that talks HTTPS to
// the stand-in must trust it, as a client of a real device trusts that device's own certificate.
using System;
using System.Security.Cryptography.X509Certificates;

namespace DeviceStandIn
{
    public static class StandInCertificate
    {
        /// <summary>The certificate with its private key (PKCS#12, no password).</summary>
        public static readonly X509Certificate2 Certificate = new X509Certificate2(Convert.FromBase64String(
            "MIIJeQIBAzCCCT8GCSqGSIb3DQEHAaCCCTAEggksMIIJKDCCA98GCSqGSIb3DQEHBqCCA9AwggPMAgEAMIIDxQYJKoZIhvcNAQcB" +
            "MBwGCiqGSIb3DQEMAQMwDgQIG8cnho214oACAggAgIIDmPl0uaVsoeM/k3TkL5wSwUCM2NnfWAZn/CB9YwjaBmkjT//vGpcjutde" +
            "JMd6UumkwqEplqRTIQoVxiTyVH8lcbj6Nwgwfiwd/YVmnOmxuIGUAnOxktW4JvP2jOSD999sXm7ofdb2oabNgGTzytyHk7A0RcZP" +
            "gyyDU/NqNuAMWfM48YXuFNWUCPBsdIdPJSjUVJjgMNbR2yxl/IW1eyNJJtvB7vgCUjxMX95AMcg/JHXFWiNBHrlxtNiDnyRgXpkr" +
            "7TVeVFwVccqzpb8sqBbLFPn8VQkXe3JcFLzq64ZqULykjuDew4K4PFkRqSPnQo4Dy94jcCbxM5xzWjPZdv+Fm6Mw1Vth1i3YHhpy" +
            "se4/GiIwsKXo01/lbCCSJ3a7/ZeXItvXmTvOEoZ1IWwrC0PqwlIlw7xB3SvPLId7QeWWUYpB49dUw7UPfaFuH84bDUrrix+YqmCB" +
            "WOOmYuQ2GQA2kircFo07W5wpaICKUmo/RqYSNOj3jQBMpeTPtcpzglqUfVyiHKBEs8s4/Xi1dbD3bjj1QZL4JlYgoZAgi+d+tRJu" +
            "MTEvQo9fzN+hGZbfNFLggB+4btzMoyU8RjqvbwBnDNyQjlqyhxXWRHKD1GINqmFzXu0Dqg29kCKxejeXLcWa3UTw5IlAVVn0sEET" +
            "js+g0/d/F9a4pVrdYS2hESwgYCWA58n3ymEkmt78DwV8Mxuo86HuIm0BbqSmViwgQeb0PHiY89BI1Z3fWzQmYnxBIONPFzXFwoXq" +
            "ljXpQVm1wkzmr/K6esviNMyvZNBLbRlzryRJeJQ4pjHGOBLh2qpAkX5IjAJWJ/WKEQj4T0DC70GuxQ7BmdqzUJIpIAwblBawM98x" +
            "4HbIIDI5qeoDnNRroUo6wtAOVHwKz3PB7sz4uhKaVIMn0qbR08UbQ/yvw7UdsJvH+LO4j+fxDaM/NP/FHQHDA189GebwIO9irkvP" +
            "c6I2985M/9qKxv6D5IicmYcVabgGqHrt+vav9wDt2ORUGj9jFZ5IUYcSfa7MG8ILBQqBMcB6i0sTx7ELbnUL0CiYzCmMDFk6W3Bi" +
            "9dYJ/zGOz77dkmQwEdBc7KEovoqpu44ybhsUAjfFqVq8iVpD05rg44AhtcK5Z1x6FEgErui87v2B22CPTHTd6RDn3Dkg8T6TST9Z" +
            "ybpEOFgQAgzIQayjiWwTZLGIL7pDDO8ZRp5959Hy+KbUk/f/oGv1CEjCY4NC9Ea3fyDlq8fZMIIFQQYJKoZIhvcNAQcBoIIFMgSC" +
            "BS4wggUqMIIFJgYLKoZIhvcNAQwKAQKgggTuMIIE6jAcBgoqhkiG9w0BDAEDMA4ECN4He87xs7B4AgIIAASCBMjdlpiTh2E5sRoT" +
            "4//n0mj68TMzUP+5hCR6+IX7LYWYz5bnBt8cWYzbYySxmuW0FgisOu/bLyrxDjubHOS/JRcd+GrisvHoVxzIJgc7Zr2tL+cwb6Ha" +
            "xmGry3A8hHNKI1ijK6W0CAfsCpsOe3ZFRU0FuJS62EOLdjmqiqgt2+sKabmDJ+1fAFXNgRPu80dwrxpKWz+dcriVUOoLc+Bjtq6u" +
            "lOpWMyA0OHOU7ErBxTNN1lIssAhTXIyUAeE6Zjw0XEpxMMvERQd/a4ooS9zf0dzhONJ1UnVkvxrr2HnN1CfOubKAMWgTpPVuNt0A" +
            "o8fA4vINLWYuYLoPAiwfyknAYjJACC8OtrAsjMFx304Aj6jGBdPlHRb0fhWnwAmn2rWBY/MbfcsDlbfxkuFt3/F2WzL7W7KcDRDU" +
            "gwoqrH7tfdSi2tNgz/Owz2Z6fCffrJ3PYWZwOwUugDJtyi9nh2YmM39tBqFtF907jLDorad+hE7p1g9JDVG9CAa5QZSPStALTb7d" +
            "EsHc6Z3hq14QKM/Yeeyg1Dgz/WRcA3GUYCDRNbkHEL5SzKGRsfBWSm5BPYf1wHD2UStwwcH1NTbM6bsOsQklj/498+tzWwsnhigS" +
            "aHcIbzU1ZW2LV/d21B0UVoSRSlrFQnNxvQagab3RxEWQc4SEhAJjGwjcIin1eK05F7o111tbK+0YOltsiXwy9NXh+gMUz6v67zgm" +
            "3ndNdLm9uj5afZGMjG+R41JfTjHiYC1qYGDksii2cv1Xml+VZ91fOG/Z6/30d/um4gg51iejTqVFwM8tb1SENU+2VQo5ZNJHU84U" +
            "bhzXahIfeCLwI9nqBa6lnk7F55N0zCmu5McIfr0PpOYe61QFfDGZYBD71cwbB69QDfehybZ4mVdHHkqEOOkd/8VCNExPieMtt4eN" +
            "qzHi4pw0XaSMYDMXBMLxEsPo+Drr/7Lk4pHi9mx4bRG4IWaHtF6YpdmaSvCP+UiFRNUQ5+7BecyaFsBbsWx/ACPzm9T3iiWw8Zbb" +
            "rMUCDXYebxudDv0c2LYR0lAQZMWislc3JuAKFscZWOJxnbhkIk2DMaKrw7If7E9G+laBmMqu4XpJRlmh4BfsKvPMu/wErrx99xDH" +
            "6sEAHB4eQOYDmdRT3dK3/o+nLzu+qoAMqOrI6r28ttR67JSTeeoMJLYfKhF7cT4Yhf3pEOBw5dGiNHm6XGCRlM+CgE/kr5pHVfrR" +
            "V0L5E/x+JfEWUis3SpFlp6YxPU4UIvfhCwMuqozFgRWA6O0XGcA3EDEZWFgov/KeSXXFNUd9Ghpsd14EPGnc+YkZLOK6kOeY4hlg" +
            "CXGuA5OQdEa9+4NxkwNlLJHeH74bz1S7gcDv+OvR1f6xHq7HagujhfGXz7JLKrGw83aVqcJLxaDl4P3awvH35bpjPowhy0PaTF2Z" +
            "PCpttJ8rLFnQk8bXI3rcuUSY3bnk9bZo+H2pbVCD8N8A8Tbu1r/I87nSseeDbRuhtpRAGDVGKEMb3ue7nZmUiC7XJw+t6JIeGEPa" +
            "6tNfE51Sa5d+C+KJ5LUzSFvdMoiRKlI8byCKtuU3JncwmnwZzscZdkoQVrD/Domatgl/RWP4xY2eeWDcEYDK+A4nrbjSlk/CoBOT" +
            "KaemjDnHDhiaPLdIHScxJTAjBgkqhkiG9w0BCRUxFgQUSNSn+aU+4j4FjUiu75g0WIo/JmswMTAhMAkGBSsOAwIaBQAEFCQeHELW" +
            "U18VVlqXUs1uzNaystZeBAiGjaGgNzBo0gICCAA="
            ), "");
    }
}
