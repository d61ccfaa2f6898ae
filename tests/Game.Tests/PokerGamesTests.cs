// Tests of poker, xì tố and cát tê (J23-J25), being written by helper "poker".
