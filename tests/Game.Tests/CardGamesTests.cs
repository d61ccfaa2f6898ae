// Tests J14-J16 (being written by helper "tienlen").
